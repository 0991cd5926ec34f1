/*
 * For the id passed as @intEmpId, reads the rows the procedure in strSP returns under "SELECT_UNO"
 * and turns each one into a new object through funMake. Only this static read is offered, so no
 * method here writes rows. funMake fills just five of the properties.
 */
using Datos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TerceroLogica
{
    public class clsDireccionEmpresa
    {
        const string strSP = "prc_ptv_mantenimiento_direccion_empresa";
        #region 'Propiedades'
        public int DIR_ID { get; set; }
        public int EMP_ID { get; set; }
        public int DIE_EMP_ID { get; set; }

        public string DIE_TIPO { get; set; }
        public string DIE_PAIS { get; set; }
        public string DIE_REGION { get; set; }
        public string DIE_PROVINCIA { get; set; }
        public string DIE_CIUDAD { get; set; }
        public string DIE_CALLE_PRINCIPAL { get; set; }
        public string DIE_NUMERO { get; set; }
        public string DIE_CALLE_INTERSECCION { get; set; }
        public string DIE_SECTOR { get; set; }
        public string DIE_OBSERVACIONES { get; set; }
     
        public int DIE_ESTADO { get; set; }
        public string DIE_USUARIO_CREA { get; set; }
        public string DIE_USUARIO_MODIFICA { get; set; }
        #endregion

        #region 'Consulta todo'
        /// <summary>
        /// Returns every row for the id in the order the procedure gives, as a list, and an empty
        /// list when there are none.
        /// </summary>
        public static List<clsDireccionEmpresa> FunSelectUno(int intEmpId)
        {
            List<clsDireccionEmpresa> lstDireccion = new List<clsDireccionEmpresa>();

            SqlParameter[] arrParam = new SqlParameter[2];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT_UNO");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEmpId", intEmpId);
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, arrParam))
            {
                while (sdrReader.Read())
                {
                    clsDireccionEmpresa objDireccion = funMake(sdrReader);
                    lstDireccion.Add(objDireccion);
                }
            }

            return lstDireccion;
        }
        #endregion

        #region 'Procedimiento que arma los campos a retornar en la consulta'
        /// <summary>
        /// EMP_ID is converted without a DBNull check and throws InvalidCastException on NULL,
        /// while the four place strings map NULL to "". DIR_ID, DIE_EMP_ID, DIE_TIPO and the other
        /// properties keep 0 or null on every object built here.
        /// </summary>
        static clsDireccionEmpresa funMake(SqlDataReader sdrReader)
        {
            clsDireccionEmpresa objDireccion = new clsDireccionEmpresa();
            objDireccion.EMP_ID = Convert.ToInt32(sdrReader["EMP_ID"]);
            objDireccion.DIE_PAIS = sdrReader["DIE_PAIS"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_PAIS"]) : "";
            objDireccion.DIE_REGION = sdrReader["DIE_REGION"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_REGION"]) : "";
            objDireccion.DIE_PROVINCIA = sdrReader["DIE_PROVINCIA"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_PROVINCIA"]) : "";
            objDireccion.DIE_CIUDAD = sdrReader["DIE_CIUDAD"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_CIUDAD"]) : "";
        
            return objDireccion;
        }
        #endregion
    }
}
