/*
 * Stores and lists visit schedule entries for a tercero through one stored procedure, whose
 * @varSentencia value picks INSERT, UPDATE or SELECT. All three commands read their inputs from
 * the object's properties, so a caller fills TER_ID, VTR_EMP_ID and the visit fields first and
 * then calls the method. Writes join the caller's SqlTransaction when one is passed, and otherwise
 * are given the BDD_PUNTO_VENTA constant. funSelect streams the returned rows into new instances
 * through funMake.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Datos;

/************************************************************
 * Nombre de la Aplicación:	PuntoVenta
 * Nombre del Programa:		clsVisita
 * Descripción:				Maneja las operaciones de la tabla PTV_VISITA
 * Fecha de Creacion:		2014/02/18
 ************************************************************/
namespace TerceroLogica
{
    public class clsVisita
    {
        #region Atributos

        private const string strSP = "prc_ptv_mantenimiento_visita";


        public int VTR_ID { get; set; }

        public int TER_ID { get; set; }

        public int VTR_EMP_ID { get; set; }

        public int VTR_ESTADO { get; set; }

        /// <summary>
        /// Day and hours are kept as strings and passed to and from the database as they are, with
        /// no parsing or range check in this class.
        /// </summary>
        public String VTR_DIA { get; set; }

        public String VTR_HORA_DESDE { get; set; }

        public String VTR_HORA_HASTA { get; set; }

        public String VTR_DESCRIPCION { get; set; }

        public String VTR_USUARIO_CREA { get; set; }

        public String VTR_USUARIO_MODIFICA { get; set; }

        #endregion
         #region Comandos

        //INSERT HABILITADO
        /******************************************
        * Nombre del Programa :	funInsert
        * Fecha de Creacion :	28/12/2011
        * Descripcion :			INSERT Para la tabla
        *                       PTV_VISITA
        * Parametros de Ingreso : SqlTransaction tran
        * Parametros de Salida :  int intFilasAfectadas
        ******************************************/
        public int funInsert(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;

            // Nine slots hold the nine parameters, filled through the pre-incremented index
            // starting at slot 0. A tenth parameter would need a larger array.
            SqlParameter[] lSqlParameters = new SqlParameter[9];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "INSERT");
            index++; lSqlParameters[index] = new SqlParameter("@intTerId", TER_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intEmpId", VTR_EMP_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intEstado", VTR_ESTADO);
            index++; lSqlParameters[index] = new SqlParameter("@varDia", VTR_DIA);
            index++; lSqlParameters[index] = new SqlParameter("@varHoraDesde", VTR_HORA_DESDE);
            index++; lSqlParameters[index] = new SqlParameter("@varHoraHasta", VTR_HORA_HASTA);
            // The creating user is sent as @varUsuario, the same parameter name funUpdate uses for
            // the modifying user.
            index++; lSqlParameters[index] = new SqlParameter("@varUsuario", VTR_USUARIO_CREA);
            index++; lSqlParameters[index] = new SqlParameter("@varDescripcion", VTR_DESCRIPCION);

            // Without a transaction the insert runs on its own; with one, it commits or rolls back
            // with the caller's other statements. The procedure's scalar result is converted to
            // int and returned.
            if (tran == null)
            {
                intFilasAfectadas = Convert.ToInt32(SqlData.Scalar(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters));
            }
            else
            {
                intFilasAfectadas = Convert.ToInt32(SqlData.Scalar(tran, strSP, lSqlParameters));
            }

            return intFilasAfectadas;
        }
      
        /******************************************
       * Nombre del Programa :	funUpdate
       * Fecha de Creacion :	28/12/2011
       * Descripcion :			UPDATE  Para la tabla
       *                       PTV_VISITA
       * Parametros de Ingreso : SqlTransaction tran
       * Parametros de Salida :  int intFilasAfectadas
       ******************************************/
        public int funUpdate(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;

            SqlParameter[] lSqlParameters = new SqlParameter[9];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "UPDATE");
            // The record is chosen by VTR_ID, so the object must hold the id of an existing visit.
            // TER_ID is not sent by this method.
            index++; lSqlParameters[index] = new SqlParameter("@intId", VTR_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intEmpId", VTR_EMP_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intEstado", VTR_ESTADO);
            index++; lSqlParameters[index] = new SqlParameter("@varDia", VTR_DIA);
            index++; lSqlParameters[index] = new SqlParameter("@varHoraDesde", VTR_HORA_DESDE);
            index++; lSqlParameters[index] = new SqlParameter("@varHoraHasta", VTR_HORA_HASTA);
            // @varUsuario carries the modifying user on update.
            index++; lSqlParameters[index] = new SqlParameter("@varUsuario", VTR_USUARIO_MODIFICA);
            index++; lSqlParameters[index] = new SqlParameter("@varDescripcion", VTR_DESCRIPCION);

            // Follows the same transaction rule as funInsert, and returns NonQuery's result
            // converted to int.
            if (tran == null)
            {
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters));
            }
            else
            {
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(tran, strSP, lSqlParameters));
            }

            return intFilasAfectadas;
        }

        /******************************************
          * Nombre del Programa :	funSelect
          * Fecha de Creacion :	02/09/2012
          * Descripcion :			Devuelve una consulta 
          *                        SELECT para la tabla
          *                        PTV_VISITA
          * Parametros de Salida :  List<clsVisita>
          ******************************************/
        public List<clsVisita> funSelect()
        {
            List<clsVisita> listaVisita = new List<clsVisita>();

            // Filters by the object's TER_ID and VTR_EMP_ID, which must be set first. A filter
            // that matches nothing gives an empty list, never null.
            SqlParameter[] lSqlParameters = new SqlParameter[4];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "SELECT");
            index++; lSqlParameters[index] = new SqlParameter("@intTerId", TER_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intEmpId", VTR_EMP_ID);

            // The using block disposes the reader after the last row, or when funMake throws.
            using (SqlDataReader sdrReader = SqlData.Reader(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters))
            {
                while (sdrReader.Read())
                {

                    clsVisita visita = funMake(sdrReader);
                    listaVisita.Add(visita);
                }
            }
            return listaVisita;
        }

    

       

        #endregion
        #region Funciones
        /******************************************
                * Nombre del Programa :	funMake
                * Fecha de Creacion :		28/12/2011
                * Descripcion :				Devuelve un objeto clsVisita listo para ser utilizado
                * Parametros de Ingreso :	SqlDataReader sdrReader
                * Parametros de Salida :	clsVisita
         ******************************************/
        static clsVisita funMake(SqlDataReader sdrReader)
        {
            clsVisita visita = new clsVisita();

            // VTR_ID, TER_ID, VTR_ESTADO and VTR_EMP_ID are converted without DBNull checks, so a
            // null in any of them throws InvalidCastException rather than defaulting to 0.
            visita.VTR_ID = Convert.ToInt32(sdrReader["VTR_ID"]);
            visita.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
            visita.VTR_ESTADO = Convert.ToInt32(sdrReader["VTR_ESTADO"]);
            visita.VTR_EMP_ID = Convert.ToInt32(sdrReader["VTR_EMP_ID"]);
            // Text columns fall back to "" on null, so callers see empty strings rather than null
            // for the day, both hours, the description and both user fields.
            visita.VTR_DIA = sdrReader["VTR_DIA"] != DBNull.Value ? Convert.ToString(sdrReader["VTR_DIA"]) : "";
            visita.VTR_HORA_DESDE = sdrReader["VTR_HORA_DESDE"] != DBNull.Value ? Convert.ToString(sdrReader["VTR_HORA_DESDE"]) : "";
            visita.VTR_HORA_HASTA = sdrReader["VTR_HORA_HASTA"] != DBNull.Value ? Convert.ToString(sdrReader["VTR_HORA_HASTA"]) : "";
            visita.VTR_DESCRIPCION = sdrReader["VTR_DESCRIPCION"] != DBNull.Value ? Convert.ToString(sdrReader["VTR_DESCRIPCION"]) : "";
            visita.VTR_USUARIO_CREA = sdrReader["VTR_USUARIO_CREA"] != DBNull.Value ? Convert.ToString(sdrReader["VTR_USUARIO_CREA"]) : "";
            visita.VTR_USUARIO_MODIFICA = sdrReader["VTR_USUARIO_MODIFICA"] != DBNull.Value ? Convert.ToString(sdrReader["VTR_USUARIO_MODIFICA"]) : "";


            return visita;
        }
        #endregion
    }
}
