/*
 * Reads and writes rows through the stored procedure in strSP, using the @varSentencia values
 * INSERT, SELECT EXIST, UPDATE and SELECT. Properties set by the caller are copied into
 * SqlParameter arrays and passed to SqlData, and reads come back through funMake as new objects.
 * funSelectExist, funInsert and funUpdate all send TER_ID, CBR_EMP_ID, CBR_TIPO_ID and
 * CBR_TIPO_COB_ID, so those four must be set before calling any of them. The writes and the
 * existence check take an optional SqlTransaction and fall back to the Constantes.BDD_PUNTO_VENTA
 * connection when it is null.
 */
using Datos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TerceroLogica
{
    public class clsCobertura
    {
        const string strSP = "prc_ptv_mantenimiento_cobertura";

        #region 'Propiedades'
        public int CBR_ID { get; set; }
        public int TER_ID { get; set; }
        public int CBR_EMP_ID { get; set; }
        public string CBR_TIPO_COB_ID { get; set; }
        /// <summary>
        /// Filled only by funMake; no write method sends it.
        /// </summary>
        public string CBR_TIPO_COB_DESC { get; set; }
        
        public string CBR_TIPO_ID { get; set; }
        public string CBR_DESCRIPCION { get; set; }
        public int CBR_ESTADO { get; set; }
        public string CBR_USUARIO_CREA { get; set; }
        public string CBR_USUARIO_MODIFICA { get; set; }
        public string CBR_PADRE_ID { get; set; }
        #endregion

        #region 'Metodo para insertar'
        /// <summary>
        /// Sends the four key values plus state, creating user, description and CBR_PADRE_ID. The
        /// scalar result comes back as an int, and a null result becomes 0. CBR_ID on this object
        /// is left unchanged.
        /// </summary>
        public int funInsert( SqlTransaction tran)

        {
            int intId = 0;
            SqlParameter[] arrParam = new SqlParameter[9];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "INSERT");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CBR_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoId", CBR_TIPO_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoCoberturaId", CBR_TIPO_COB_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEstado", CBR_ESTADO);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varUsuario", CBR_USUARIO_CREA);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varDescripcion", CBR_DESCRIPCION);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intPadreId", CBR_PADRE_ID);
            if (tran == null)
                intId = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intId = Convert.ToInt32(SqlData.Scalar(tran, strSP, arrParam));

            return intId;
        }
        #endregion

        #region 'Metodo para consultar existencia de una cobertura para un tercero - editable'
        /// <summary>
        /// Only the four key values are sent, so state, description and user play no part in the
        /// answer. The method returns true only when the scalar is above 0. Zero, a negative value,
        /// or a null result (which converts to 0) all give false.
        /// </summary>
        public bool funSelectExist(SqlTransaction tran)
        {
            int intId = 0;
            SqlParameter[] arrParam = new SqlParameter[9];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT EXIST");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CBR_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoId", CBR_TIPO_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoCoberturaId", CBR_TIPO_COB_ID);
            if (tran == null)
                intId = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intId = Convert.ToInt32(SqlData.Scalar(tran, strSP, arrParam));

            if (intId > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 'Metodo para modificar - los campos a modificar tiene que ser los mismos de insertar'
        /// <summary>
        /// Sends the four key values with the new state, description and modifying user. CBR_ID and
        /// CBR_PADRE_ID are not sent, so the procedure can only find the row through the keys.
        /// Returns the affected-row count from SqlData.NonQuery as an int.
        /// </summary>
        public int funUpdate(SqlTransaction tran)
        {
            int intFilasAfectadas = 0;
            SqlParameter[] arrParam = new SqlParameter[8];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "UPDATE");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoId", CBR_TIPO_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CBR_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEstado", CBR_ESTADO);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varUsuario", CBR_USUARIO_MODIFICA);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varDescripcion", CBR_DESCRIPCION);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTipoCoberturaId", CBR_TIPO_COB_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);

            if (tran == null)
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(tran, strSP, arrParam));

            return intFilasAfectadas;
        }
        #endregion

        #region 'Consulta todo'
        /// <summary>
        /// Filters by the TER_ID and CBR_EMP_ID set on this instance; no matching rows yields an
        /// empty list.
        /// </summary>
        public List<clsCobertura> funSelect()
        {
            List<clsCobertura> lstCobertura = new List<clsCobertura>();

            SqlParameter[] arrParam = new SqlParameter[4];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intTerId", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", CBR_EMP_ID);
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, arrParam))
            {
                while (sdrReader.Read())
                {
                    lstCobertura.Add(funMake(sdrReader));
                }
            }

            return lstCobertura;
        }
        #endregion

        #region 'Procedimiento que arma los campos a retornar en la consulta'
        /// <summary>
        /// CBR_ID, TER_ID, CBR_ESTADO and CBR_EMP_ID are converted without a DBNull check, so a
        /// NULL there throws InvalidCastException; every string column maps NULL to "". The result
        /// set must carry all eleven columns read here, including CBR_TIPO_COB_DESC, or the
        /// reader's indexer throws IndexOutOfRangeException.
        /// </summary>
        static clsCobertura funMake(SqlDataReader sdrReader)
        {
            clsCobertura objCobertura = new clsCobertura();
            objCobertura.CBR_ID = Convert.ToInt32(sdrReader["CBR_ID"]); 
            objCobertura.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
            objCobertura.CBR_ESTADO = Convert.ToInt32(sdrReader["CBR_ESTADO"]);
            objCobertura.CBR_TIPO_ID = sdrReader["CBR_TIPO_ID"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_TIPO_ID"]) : "";
            objCobertura.CBR_EMP_ID = Convert.ToInt32(sdrReader["CBR_EMP_ID"]);
            objCobertura.CBR_USUARIO_CREA = sdrReader["CBR_USUARIO_CREA"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_USUARIO_CREA"]) : "";
            objCobertura.CBR_USUARIO_MODIFICA = sdrReader["CBR_USUARIO_MODIFICA"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_USUARIO_MODIFICA"]) : "";
            objCobertura.CBR_DESCRIPCION = sdrReader["CBR_DESCRIPCION"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_DESCRIPCION"]) : "";
            objCobertura.CBR_TIPO_COB_ID = sdrReader["CBR_TIPO_COB_ID"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_TIPO_COB_ID"]) : "";
            objCobertura.CBR_TIPO_COB_DESC = sdrReader["CBR_TIPO_COB_DESC"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_TIPO_COB_DESC"]) : "";
            objCobertura.CBR_PADRE_ID = sdrReader["CBR_PADRE_ID"] != DBNull.Value ? Convert.ToString(sdrReader["CBR_PADRE_ID"]) : "";

            return objCobertura;
        }
        #endregion
    }
}
