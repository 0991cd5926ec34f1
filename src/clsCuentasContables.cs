/*
 * Looks up one integer id for a given code string through a stored procedure on the
 * Constantes.BDD_CONTABILIDAD connection, whose parameters use the @s_ and @i_ prefixes.
 * funSelectPLC is static, so no instance needs to be set up first.
 */
using Datos;
using System;
using System.Data.SqlClient;

namespace TerceroLogica
{
    public class clsCuentasContables
    {
        const string strSP = "prc_con_mantenimiento_plancuentas";

        #region 'Propiedades'
        public int PLC_ID { get; set; }
        #endregion

        #region 'Consulta Uno'
        /// <summary>
        /// Every returned row is read and each one replaces the last, so with several matches the
        /// last row wins. With no match the result is a new object with PLC_ID 0, not null.
        /// </summary>
        public static clsCuentasContables funSelectPLC(string CuentaContable)
        {
            clsCuentasContables objCuentas = new clsCuentasContables();

            SqlParameter[] arrParam = new SqlParameter[2];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@s_varSentencia", "SELECT_PLCID_CUENTAS");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@i_varPcCodigoCon", CuentaContable);
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_CONTABILIDAD, strSP, arrParam))
            {
                while (sdrReader.Read())
                {
                    objCuentas = funMakePLCID(sdrReader);
                }
            }

            return objCuentas;
        }
        #endregion

        #region 'Procedimiento que arma los campos a retornar en la consulta'
        static clsCuentasContables funMakePLCID(SqlDataReader sdrReader)
        {
            clsCuentasContables objCuentas = new clsCuentasContables();
            // A NULL PLC_ID also gives 0, so a result of 0 does not tell "no row" apart from "null
            // id".
            objCuentas.PLC_ID = sdrReader["PLC_ID"] != DBNull.Value ? Convert.ToInt32(sdrReader["PLC_ID"]) : 0;
            return objCuentas;
        }
        #endregion
    }
}
