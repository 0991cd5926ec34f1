/*
 * Reads and writes rows through the one stored procedure named in strSP, and the @varSentencia
 * value picks the branch: INSERT, UPDATE, SELECT or SELECT UNO. Callers fill the public properties
 * first and then call an instance method. That method copies the properties into SqlParameter
 * objects and hands them to SqlData. Both read methods build fresh objects through funMake and
 * leave the calling instance unchanged. The two write methods take an optional SqlTransaction so
 * they can run inside a caller's transaction; with null they run against the
 * Constantes.BDD_PUNTO_VENTA connection.
 */
using Datos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TerceroLogica
{
    public class clsClasificacion
    {
        const string strSP = "prc_ptv_mantenimiento_clasificacion";

        #region 'Propiedades'
        public int CSF_ID { get; set; }
        public int TER_ID { get; set; }
        public int CSF_EMP_ID { get; set; }
        public string CSF_TIPO { get; set; }
        public int CSF_PADRE_ID { get; set; }
        public int CSF_TIPO_ID { get; set; }
        public int CSF_ESTADO { get; set; }
        public string CSF_USUARIO_CREA { get; set; }
        public string CSF_USUARIO_MODIFICA { get; set; }
        #endregion

        #region 'Metodo para insertar'
        /// <summary>
        /// Returns the procedure's scalar result converted to int, and Convert.ToInt32 turns a null
        /// result into 0. CSF_ID is neither sent nor set from the result, so a caller that needs
        /// the value must keep the return value itself.
        /// </summary>
        public int funInsert( SqlTransaction tran)

        {
            int intId = 0;
            SqlParameter[] arrParam = new SqlParameter[16];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "INSERT");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CSF_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoId", CSF_TIPO_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intPadreId", CSF_PADRE_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEstado", CSF_ESTADO);
            // The creating user is sent as @varUsuario; the update sends CSF_USUARIO_MODIFICA.
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varUsuario", CSF_USUARIO_CREA);
            // With a transaction the call runs inside it and stands or falls with the caller's
            // other writes on it; with null it runs against the connection named by
            // Constantes.BDD_PUNTO_VENTA.
            if (tran == null)
                intId = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intId = Convert.ToInt32(SqlData.Scalar(tran, strSP, arrParam));

            return intId;
        }
        #endregion

        #region 'Metodo para modificar - los campos a modificar tiene que ser los mismos de insertar'
        /// <summary>
        /// CSF_ID is not sent, so the procedure can only locate the row from TER_ID, CSF_EMP_ID,
        /// CSF_TIPO_ID and CSF_PADRE_ID. The return value is the count SqlData.NonQuery reports,
        /// converted to int.
        /// </summary>
        public int funUpdate(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;
            SqlParameter[] arrParam = new SqlParameter[7];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "UPDATE");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intPadreId", CSF_PADRE_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoId", CSF_TIPO_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CSF_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEstado", CSF_ESTADO);
            // The update passes CSF_USUARIO_MODIFICA as the acting user.
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varUsuario", CSF_USUARIO_MODIFICA);

            if (tran == null)
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(tran, strSP, arrParam));

            return intFilasAfectadas;
        }
        #endregion

        #region 'Consulta todo'
        /// <summary>
        /// Filters by the TER_ID and CSF_EMP_ID already set on this instance, so set both before
        /// calling. Each row becomes a new object, and no rows gives an empty list rather than
        /// null.
        /// </summary>
        public List<clsClasificacion> funSelect()
        {
            List<clsClasificacion> lstClasificacion = new List<clsClasificacion>();

            SqlParameter[] arrParam = new SqlParameter[4];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CSF_EMP_ID);
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, arrParam))
            {
                while (sdrReader.Read())
                {
                    lstClasificacion.Add(funMake(sdrReader));
                }
            }

            return lstClasificacion;
        }
        #endregion

        #region 'Consulta Uno'
        /// <summary>
        /// Also filters by CSF_TIPO_ID and reads only the first row. If none comes back, the result
        /// is a blank object with CSF_ID 0 and null strings, so absence shows up as CSF_ID 0 and
        /// not as a null result.
        /// </summary>
        public clsClasificacion funSelectUno()
        {
            clsClasificacion objClasificacion = new clsClasificacion();

            SqlParameter[] arrParam = new SqlParameter[4];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT UNO");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CSF_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoId", CSF_TIPO_ID);
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, arrParam))
            {
                if (sdrReader.Read())
                {
                    objClasificacion = funMake(sdrReader);
                }
            }

            return objClasificacion;
        }
        #endregion

        #region 'Procedimiento que arma los campos a retornar en la consulta'
        /// <summary>
        /// The integer columns are converted without a DBNull check, so a NULL in any of them makes
        /// Convert.ToInt32 throw InvalidCastException; only the two user columns fall back to "".
        /// CSF_TIPO is not read and stays null.
        /// </summary>
        static clsClasificacion funMake(SqlDataReader sdrReader)
        {
            clsClasificacion objClasificacion = new clsClasificacion();
            objClasificacion.CSF_ID = Convert.ToInt32(sdrReader["CSF_ID"]);
            objClasificacion.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
            objClasificacion.CSF_ESTADO = Convert.ToInt32(sdrReader["CSF_ESTADO"]);
            objClasificacion.CSF_TIPO_ID = Convert.ToInt32(sdrReader["CSF_TIPO_ID"]);
            objClasificacion.CSF_PADRE_ID = Convert.ToInt32(sdrReader["CSF_PADRE_ID"]);
            objClasificacion.CSF_EMP_ID = Convert.ToInt32(sdrReader["CSF_EMP_ID"]);
           
            objClasificacion.CSF_USUARIO_CREA = sdrReader["CSF_USUARIO_CREA"] != DBNull.Value ? Convert.ToString(sdrReader["CSF_USUARIO_CREA"]) : "";
            objClasificacion.CSF_USUARIO_MODIFICA = sdrReader["CSF_USUARIO_MODIFICA"] != DBNull.Value ? Convert.ToString(sdrReader["CSF_USUARIO_MODIFICA"]) : "";

            return objClasificacion;
        }
        #endregion
    }
}
