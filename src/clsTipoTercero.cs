/*
 * Reads and writes tercero-type records through a single stored procedure. The @varSentencia
 * parameter picks the operation: INSERT, UPDATE, UPDATE PADRE, SELECT_UNO, SELECT_CODIGO_SAP,
 * SELECT_BY_TIPO or SELECT_BY_PADRE. The instance write methods and funSelectContactos take their
 * inputs from the object's properties, so callers must fill those properties before calling; the
 * static lookups take their keys as arguments. The write methods run inside the caller's
 * SqlTransaction when one is given, and otherwise are given the Datos.Constantes.BDD_PUNTO_VENTA
 * constant. Each read streams a SqlDataReader into one of four private builders, and each builder
 * fills a different subset of properties, leaving the rest at their defaults.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Datos;

/************************************************************
* Nombre de la Aplicación:	PuntoVenta
* Nombre del Programa:		clsTipoTercero
* Descripción:				Maneja las operaciones de la tabla PTV_TIPO_TERCERO
* Fecha de Creacion:		2014/01/09
************************************************************/
namespace TerceroLogica
{
    public class clsTipoTercero
    {
        #region Atributos

        private const string strSP = "prc_ptv_mantenimiento_tipo_tercero";


        public int TIT_ID { get; set; }

        /// <summary>
        /// TER_ID is the key for funUpdate. funSelectContactos also sends it as the parent id, and
        /// funMake and funMakeDatosE read it back.
        /// </summary>
        public int TER_ID { get; set; }

        public int TIT_EMP_ID { get; set; }

        public String TIT_TIPO_TERCERO { get; set; }

        public int TIT_ID_PADRE { get; set; }

        public String TER_IDENTIFICACION { get; set; }

        public String TER_RAZONSOCIAL { get; set; }

        public String TER_TELEFONO { get; set; }

        public String TER_CELULAR { get; set; }

        public String TER_CORREO { get; set; }

        public int TIT_ESTADO { get; set; }

        public String TIT_USUARIO_CREA { get; set; }

        public String TIT_USUARIO_MODIFICA { get; set; }

        public String TIT_TIPO_IDENTIFICACION { get; set; }

        public decimal TIT_CUPO_CREDITO  { get; set; }

        public int TIT_ESTADO_CREDITO { get; set; }

        public int TIT_DIAS_CREDITO { get; set; }

        public String TIT_TIPO_PAGO { get; set; }

        /// <summary>
        /// Sent on insert and update, and used as the key of funSelectCodigoSAP. Only
        /// funMakeDatosCredito reads it back from a row.
        /// </summary>
        public String TIT_CODIGO_SAP { get; set; }

        #endregion
         #region Comandos

        //INSERT HABILITADO
        /******************************************
        * Nombre del Programa :	funInsert
        * Fecha de Creacion :	28/12/2011
        * Descripcion :			INSERT Para la tabla
        *                       PTV_TIPO_TERCERO
        * Parametros de Ingreso : SqlTransaction tran
        * Parametros de Salida :  int intFilasAfectadas
        ******************************************/
        public int funInsert(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;

            // The array has nine slots for the nine parameters below. index starts at -1 and is
            // incremented before each store, so the first parameter lands in slot 0. Adding a
            // parameter without enlarging the array throws IndexOutOfRangeException.
            SqlParameter[] lSqlParameters = new SqlParameter[9];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "INSERT");
            index++; lSqlParameters[index] = new SqlParameter("@intIdTercero", TER_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intIdEmpresa", TIT_EMP_ID);
            index++; lSqlParameters[index] = new SqlParameter("@varTipoTercero", TIT_TIPO_TERCERO);
            index++; lSqlParameters[index] = new SqlParameter("@intIdPadre", TIT_ID_PADRE);
            index++; lSqlParameters[index] = new SqlParameter("@intEstado", TIT_ESTADO);
            index++; lSqlParameters[index] = new SqlParameter("@varUsuarioCrea", TIT_USUARIO_CREA);
            index++; lSqlParameters[index] = new SqlParameter("@varUsuarioModifica", TIT_USUARIO_MODIFICA);
            index++; lSqlParameters[index] = new SqlParameter("@varCodigoSAP", TIT_CODIGO_SAP);

            // A null transaction means the procedure is run with the BDD_PUNTO_VENTA constant.
            // Otherwise it joins the caller's transaction, so the insert commits or rolls back
            // together with the caller's other work.
            if (tran == null)
            {
                // Insert goes through SqlData.Scalar while the updates use SqlData.NonQuery, so
                // the value returned here comes from the procedure's scalar result, converted with
                // Convert.ToInt32.
                intFilasAfectadas = Convert.ToInt32(SqlData.Scalar(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters));
            }
            else
            {
                intFilasAfectadas = Convert.ToInt32(SqlData.Scalar(tran, strSP, lSqlParameters));
            }

            return intFilasAfectadas;
        }
        /******************************************
       * Nombre del Programa :	funUpdatePadre
       * Fecha de Creacion :	28/12/2011
       * Descripcion :			UPDATE PADRE Para la tabla
       *                       PTV_TIPO_TERCERO
       * Parametros de Ingreso : SqlTransaction tran
       * Parametros de Salida :  int intFilasAfectadas
       ******************************************/
        public int funUpdatePadre(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;

            // Sends the operation name, parent id, empresa, type, state and modifying user, but no
            // TER_ID. TIT_ID_PADRE and TIT_EMP_ID must therefore be set on the object before this
            // is called.
            SqlParameter[] lSqlParameters = new SqlParameter[8];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "UPDATE PADRE");
            index++; lSqlParameters[index] = new SqlParameter("@IntIdPadre", TIT_ID_PADRE);
            index++; lSqlParameters[index] = new SqlParameter("@intIdEmpresa", TIT_EMP_ID);
            index++; lSqlParameters[index] = new SqlParameter("@varTipoTercero", TIT_TIPO_TERCERO);
          
            index++; lSqlParameters[index] = new SqlParameter("@intEstado", TIT_ESTADO);
            index++; lSqlParameters[index] = new SqlParameter("@varUsuarioModifica", TIT_USUARIO_MODIFICA);

            // Follows the same transaction rule as funInsert, and returns NonQuery's result
            // converted to int.
            if (tran == null) {
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters));
            } else {
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(tran, strSP, lSqlParameters));
            }         

            return intFilasAfectadas;
        }

        /******************************************
       * Nombre del Programa :	funUpdate
       * Fecha de Creacion :	28/12/2011
       * Descripcion :			UPDATE  Para la tabla
       *                       PTV_TIPO_TERCERO
       * Parametros de Ingreso : SqlTransaction tran
       * Parametros de Salida :  int intFilasAfectadas
       ******************************************/
        public int funUpdate(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;

            // Identifies the record by TER_ID and sends the type, credit limit, credit state,
            // credit days, payment type and SAP code. TIT_EMP_ID and TIT_ESTADO are not sent by
            // this method.
            SqlParameter[] lSqlParameters = new SqlParameter[9];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "UPDATE");
            index++; lSqlParameters[index] = new SqlParameter("@intIdTercero", TER_ID);
            index++; lSqlParameters[index] = new SqlParameter("@varTipoTercero", TIT_TIPO_TERCERO);
            index++; lSqlParameters[index] = new SqlParameter("@varUsuarioModifica", TIT_USUARIO_MODIFICA);
            index++; lSqlParameters[index] = new SqlParameter("@decCupoCredito", TIT_CUPO_CREDITO);
            index++; lSqlParameters[index] = new SqlParameter("@intEstadoCredito", TIT_ESTADO_CREDITO);
            index++; lSqlParameters[index] = new SqlParameter("@intDiasCredito", TIT_DIAS_CREDITO);
            index++; lSqlParameters[index] = new SqlParameter("@varTipoPago", TIT_TIPO_PAGO);
            index++; lSqlParameters[index] = new SqlParameter("@varCodigoSAP", TIT_CODIGO_SAP);

            if (tran == null) {
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters));
            } else {
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(tran, strSP, lSqlParameters));
            }

            return intFilasAfectadas;
        }

        /******************************************
          * Nombre del Programa :	funSelect
          * Fecha de Creacion :	02/09/2012
          * Descripcion :			Devuelve una consulta 
          *                        SELECT para la tabla
          *                        PTV_TIPO_TERCERO
          * Parametros de Ingreso : int intIdTercero
          * Parametros de Salida :  List<clsTipoTercero>
          ******************************************/
        public static List<clsTipoTercero> funSelect(int intIdTercero)
        {
            // Static lookup by tercero id. When the procedure returns no rows, the result is an
            // empty list, not null.
            List<clsTipoTercero> listaTipoTercero = new List<clsTipoTercero>();

            SqlParameter[] lSqlParameters = new SqlParameter[2];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "SELECT_UNO");
            index++; lSqlParameters[index] = new SqlParameter("@intIdTercero", intIdTercero);

            // The using block disposes the reader once all rows are read, and also if a builder
            // throws part-way through.
            using (SqlDataReader sdrReader = SqlData.Reader(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters))
            {
                while (sdrReader.Read())
                {

                    // funMakeSinDatos fills only type, parent and state. The items therefore keep
                    // TER_ID 0 even though they were looked up by intIdTercero.
                    clsTipoTercero tipoTercero = funMakeSinDatos(sdrReader);
                    listaTipoTercero.Add(tipoTercero);
                }
            }
            return listaTipoTercero;
        }

        /******************************************
         * Nombre del Programa :	funSelectCodigoSAP
         * Fecha de Creacion :	02/09/2012
         * Descripcion :			Devuelve una consulta 
         *                        SELECT para la tabla
         *                        PTV_TIPO_TERCERO
         * Parametros de Ingreso : string strCodigoSAP
         * Parametros de Salida :  clsTipoTercero
         ******************************************/
        public static clsTipoTercero funSelectCodigoSAP(String strCodigoSAP)
        {
            // Starts from a blank object, so an unknown SAP code returns an instance rather than
            // null. That instance has its ints at 0 and its strings at null, not the empty strings
            // the builders use for database nulls.
            clsTipoTercero tipoTercero = new clsTipoTercero();

            SqlParameter[] lSqlParameters = new SqlParameter[2];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "SELECT_CODIGO_SAP");
            index++; lSqlParameters[index] = new SqlParameter("@varCodigoSAP", strCodigoSAP);

            using (SqlDataReader sdrReader = SqlData.Reader(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters))
            {
                // Each row replaces the previous result, so with several matches the last row read
                // wins. For example, rows with TER_ID 5 and then 7 return TER_ID 7.
                while (sdrReader.Read())
                {

                    // funMakeDatosE sets TER_ID plus type, parent and state. The SAP code used for
                    // the lookup is not copied onto the result.
                    tipoTercero = funMakeDatosE(sdrReader);
                    
                }
            }
            return tipoTercero;
        }

        /******************************************
          * Nombre del Programa :	funSelectByTipo
          * Fecha de Creacion :	02/09/2012
          * Descripcion :			Devuelve una consulta 
          *                        SELECT para la tabla
          *                        PTV_TIPO_TERCERO
          * Parametros de Ingreso : int intIdTercero, string tipo
          * Parametros de Salida :  clsTipoTercero
          ******************************************/
        public static clsTipoTercero funSelectByTipo(int intIdTercero, String tipo)
        {
            // As in funSelectCodigoSAP, no matching row yields a blank instance, and several
            // matching rows leave the last one.
            clsTipoTercero tipoTercero = new clsTipoTercero();

            SqlParameter[] lSqlParameters = new SqlParameter[3];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "SELECT_BY_TIPO");
            index++; lSqlParameters[index] = new SqlParameter("@intIdTercero", intIdTercero);
            index++; lSqlParameters[index] = new SqlParameter("@varTipoTercero", tipo);

            using (SqlDataReader sdrReader = SqlData.Reader(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters))
            {
                while (sdrReader.Read())
                {
                    // The credit builder fills the credit limit, credit state, credit days,
                    // payment type and SAP code, but leaves TER_ID at 0.
                    tipoTercero = funMakeDatosCredito(sdrReader);                   
                }
            }
            return tipoTercero;
        }

        /******************************************
          * Nombre del Programa :	funSelectContactos
          * Fecha de Creacion :	02/09/2012
          * Descripcion :			Devuelve una consulta 
          *                        SELECT para la tabla
          *                        PTV_TIPO_TERCERO
          * Parametros de Salida :  List<clsTipoTercero>
          ******************************************/
        public List<clsTipoTercero> funSelectContactos()
        {
            // Instance method: the parent id and empresa come from this object's TER_ID and
            // TIT_EMP_ID, which must be set before the call.
            List<clsTipoTercero> listaTipoTercero = new List<clsTipoTercero>();

            SqlParameter[] lSqlParameters = new SqlParameter[3];
            int index = -1;
            index++; lSqlParameters[index] = new SqlParameter("@varSentencia", "SELECT_BY_PADRE");
            // This tercero's own TER_ID is passed in the parent-id parameter, so the lookup treats
            // this tercero as the parent.
            index++; lSqlParameters[index] = new SqlParameter("@IntIdPadre", TER_ID);
            index++; lSqlParameters[index] = new SqlParameter("@intIdEmpresa", TIT_EMP_ID);

            using (SqlDataReader sdrReader = SqlData.Reader(Datos.Constantes.BDD_PUNTO_VENTA, strSP, lSqlParameters))
            {
                while (sdrReader.Read())
                {

                    // funMake is the only builder that adds identification, company name, mobile
                    // and email, so each contact in the list carries those details.
                    clsTipoTercero tipoTercero = funMake(sdrReader);
                    listaTipoTercero.Add(tipoTercero);
                }
            }
            return listaTipoTercero;
        }

       

        #endregion
        #region Funciones
        /******************************************
                * Nombre del Programa :	funMake
                * Fecha de Creacion :		28/12/2011
                * Descripcion :				Devuelve un objeto clsTipoTercero listo para ser utilizado
                * Parametros de Ingreso :	SqlDataReader sdrReader
                * Parametros de Salida :	clsTipoTercero
         ******************************************/
        static clsTipoTercero funMake(SqlDataReader sdrReader)
        {
            clsTipoTercero tipoTercero = new clsTipoTercero();

            // TER_ID is converted without a DBNull check, so a row with a null TER_ID throws
            // InvalidCastException instead of defaulting to 0.
            tipoTercero.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
            // Nullable columns map to "" for strings and to 0 for numbers, so a null TIT_ESTADO
            // and a stored 0 look the same to callers.
            tipoTercero.TIT_TIPO_TERCERO = sdrReader["TIT_TIPO_TERCERO"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_TIPO_TERCERO"]) : "";
            tipoTercero.TIT_ID_PADRE = sdrReader["TIT_ID_PADRE"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ID_PADRE"]) : 0;
            tipoTercero.TIT_ESTADO = sdrReader["TIT_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ESTADO"]) : 0;
            tipoTercero.TER_IDENTIFICACION = sdrReader["TER_IDENTIFICACION"] != DBNull.Value ? Convert.ToString(sdrReader["TER_IDENTIFICACION"]) : "";
            // The value is read from the TER_TIPO_IDENTIFICACION column but stored in the
            // TIT_TIPO_IDENTIFICACION property.
            tipoTercero.TIT_TIPO_IDENTIFICACION = sdrReader["TER_TIPO_IDENTIFICACION"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TIPO_IDENTIFICACION"]) : "";
            tipoTercero.TER_CELULAR = sdrReader["TER_CELULAR"] != DBNull.Value ? Convert.ToString(sdrReader["TER_CELULAR"]) : "";
            tipoTercero.TER_CORREO = sdrReader["TER_CORREO"] != DBNull.Value ? Convert.ToString(sdrReader["TER_CORREO"]) : "";
            // TER_TELEFONO is not read by any builder, so it stays null on every object returned.
            tipoTercero.TER_RAZONSOCIAL = sdrReader["TER_RAZONSOCIAL"] != DBNull.Value ? Convert.ToString(sdrReader["TER_RAZONSOCIAL"]) : "";

            return tipoTercero;
        }
        static clsTipoTercero funMakeSinDatos(SqlDataReader sdrReader)
        {
            // Reads only three columns; every other property keeps its default, such as TER_ID 0
            // and null strings.
            clsTipoTercero tipoTercero = new clsTipoTercero();


            tipoTercero.TIT_TIPO_TERCERO = sdrReader["TIT_TIPO_TERCERO"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_TIPO_TERCERO"]) : "";
            tipoTercero.TIT_ID_PADRE = sdrReader["TIT_ID_PADRE"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ID_PADRE"]) : 0;
            tipoTercero.TIT_ESTADO = sdrReader["TIT_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ESTADO"]) : 0;


            return tipoTercero;
        }

        static clsTipoTercero funMakeDatosE(SqlDataReader sdrReader)
        {
            clsTipoTercero tipoTercero = new clsTipoTercero();

            // As in funMake, TER_ID must be non-null here, or the conversion throws.
            tipoTercero.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
            tipoTercero.TIT_TIPO_TERCERO = sdrReader["TIT_TIPO_TERCERO"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_TIPO_TERCERO"]) : "";
            tipoTercero.TIT_ID_PADRE = sdrReader["TIT_ID_PADRE"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ID_PADRE"]) : 0;
            tipoTercero.TIT_ESTADO = sdrReader["TIT_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ESTADO"]) : 0;

            return tipoTercero;
        }


        static clsTipoTercero funMakeDatosCredito(SqlDataReader sdrReader)
        {
            // This builder does not read TER_ID, the identification columns or the contact
            // columns.
            clsTipoTercero tipoTercero = new clsTipoTercero();
            tipoTercero.TIT_TIPO_TERCERO = sdrReader["TIT_TIPO_TERCERO"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_TIPO_TERCERO"]) : "";
            tipoTercero.TIT_ID_PADRE = sdrReader["TIT_ID_PADRE"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ID_PADRE"]) : 0;
            tipoTercero.TIT_ESTADO = sdrReader["TIT_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ESTADO"]) : 0;

            // A null credit limit becomes 0, and null credit days also become 0. A tercero with no
            // credit data therefore reads as a zero limit with zero days.
            tipoTercero.TIT_CUPO_CREDITO = sdrReader["TIT_CUPO_CREDITO"] != DBNull.Value ? Convert.ToDecimal(sdrReader["TIT_CUPO_CREDITO"]) : 0;
            tipoTercero.TIT_ESTADO_CREDITO = sdrReader["TIT_ESTADO_CREDITO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_ESTADO_CREDITO"]) : 0;
            tipoTercero.TIT_TIPO_PAGO = sdrReader["TIT_TIPO_PAGO"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_TIPO_PAGO"]) : "";
            tipoTercero.TIT_DIAS_CREDITO = sdrReader["TIT_DIAS_CREDITO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TIT_DIAS_CREDITO"]) : 0;
                     
            tipoTercero.TIT_CODIGO_SAP = sdrReader["TIT_CODIGO_SAP"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_CODIGO_SAP"]) : "";

            return tipoTercero;
        }
        #endregion
    }
}
