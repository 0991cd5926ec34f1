using Datos;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace TerceroLogica
{
    public class clsDireccion
    {
        const string strSP = "prc_ptv_mantenimiento_direccion";
        #region 'Propiedades'
        public int DIR_ID { get; set; }
        public int TER_ID { get; set; }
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

        public string DIE_DESC { get; set; }

        /// <summary>
        /// Filled only by funMake; neither write method sends it.
        /// </summary>
        public string DIE_TIPO_ID { get; set; }
        #endregion

        #region 'Metodo para insertar'
        /// <summary>
        /// The state parameter is fixed at 1, so a new row is sent with state 1 whatever DIE_ESTADO
        /// holds, and DIE_TIPO_ID is not sent. The scalar result is returned as an int (a null
        /// result becomes 0), and DIR_ID is not updated from it.
        /// </summary>
        public int funInsert( SqlTransaction tran)

        {
            int intId = 0;
            SqlParameter[] arrParam = new SqlParameter[16];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "INSERT");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdTercero", TER_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdEmpresa", DIE_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varTipo", DIE_TIPO);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varPais", DIE_PAIS);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varRegion", DIE_REGION);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varProvincia", DIE_PROVINCIA);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varCiudad", DIE_CIUDAD);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varCallePrincipal", DIE_CALLE_PRINCIPAL);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varNumero", DIE_NUMERO);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varCalleInterseccion", DIE_CALLE_INTERSECCION);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSector", DIE_SECTOR);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varObservacion", DIE_OBSERVACIONES);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEstado", 1);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varUsuarioCrea", DIE_USUARIO_CREA);
            if (tran == null)
                intId = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intId = Convert.ToInt32(SqlData.Scalar(tran, strSP, arrParam));

            return intId;
        }
        #endregion

        #region 'Metodo para modificar - los datos a modificar tiene que ser los mismos de insertar'
        /// <summary>
        /// Identifies the row by DIR_ID together with DIE_EMP_ID. TER_ID is not sent, so changing
        /// it on the object has no effect here. Unlike funInsert, the state comes from DIE_ESTADO,
        /// so an update can change it. Returns the affected-row count as an int.
        /// </summary>
        public int funUpdate( SqlTransaction tran)
        {
            int intFilasAfectadas = 0;
            SqlParameter[] arrParam = new SqlParameter[15];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "UPDATE TODO");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdEmpresa", DIE_EMP_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdDireccion", DIR_ID);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varTipo", DIE_TIPO);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varCallePrincipal", DIE_CALLE_PRINCIPAL);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varNumero", DIE_NUMERO);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varCalleInterseccion", DIE_CALLE_INTERSECCION);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSector", DIE_SECTOR);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varUsuarioModifica", DIE_USUARIO_MODIFICA);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varPais", DIE_PAIS);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varRegion", DIE_REGION);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varProvincia", DIE_PROVINCIA);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varCiudad", DIE_CIUDAD);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varObservacion", DIE_OBSERVACIONES);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intEstado", DIE_ESTADO);

            if (tran == null)
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(Constantes.BDD_PUNTO_VENTA, strSP, arrParam));
            else
                intFilasAfectadas = Convert.ToInt32(SqlData.NonQuery(tran, strSP, arrParam));

            return intFilasAfectadas;
        }
        #endregion

        #region 'Consulta todo'
        /// <summary>
        /// Filters by TER_ID and the type string only, with no company parameter, and returns every
        /// matching row under the "SELECT_UNO" branch. An empty list comes back when nothing
        /// matches.
        /// </summary>
        public static List<clsDireccion> funSelect(int intIdTercero, string strTipo)
        {
            List<clsDireccion> lstDireccion = new List<clsDireccion>();

            SqlParameter[] arrParam = new SqlParameter[3];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT_UNO");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdTercero", intIdTercero);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varTipo", strTipo);

            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, arrParam))
            {
                while (sdrReader.Read())
                {
                    clsDireccion objDireccion = funMake(sdrReader);
                    lstDireccion.Add(objDireccion);
                }
            }

            return lstDireccion;
        }
        public static List<clsDireccion> funSelectTodos(int intIdTercero, int intEmpId)
        {
            List<clsDireccion> lstDireccion = new List<clsDireccion>();

            SqlParameter[] arrParam = new SqlParameter[3];
            int intCont = -1;
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@varSentencia", "SELECT");
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdTercero", intIdTercero);
            intCont = intCont + 1; arrParam[intCont] = new SqlParameter("@intIdEmpresa", intEmpId);
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, arrParam))
            {
                while (sdrReader.Read())
                {
                    clsDireccion objDireccion = funMake(sdrReader);
                    lstDireccion.Add(objDireccion);
                }
            }

            return lstDireccion;
        }
        #endregion

        #region 'Procedimiento que arma los campos a retornar en la consulta'
        /// <summary>
        /// TER_ID and DIR_ID are converted without a DBNull check and throw InvalidCastException on
        /// NULL; every other column read maps NULL to "". DIE_EMP_ID, the two user properties and
        /// DIE_DESC are not read, so they keep 0 or null. Both queries depend on this, so each
        /// result set must carry all fourteen columns named here.
        /// </summary>
        static clsDireccion funMake(SqlDataReader sdrReader)
        {
            clsDireccion objDireccion = new clsDireccion();
            objDireccion.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
            objDireccion.DIR_ID = Convert.ToInt32(sdrReader["DIR_ID"]);
            objDireccion.DIE_TIPO = sdrReader["DIE_TIPO"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_TIPO"]) : "";
            objDireccion.DIE_PAIS = sdrReader["DIE_PAIS"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_PAIS"]) : "";
            objDireccion.DIE_REGION = sdrReader["DIE_REGION"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_REGION"]) : "";
            objDireccion.DIE_PROVINCIA = sdrReader["DIE_PROVINCIA"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_PROVINCIA"]) : "";
            objDireccion.DIE_CIUDAD = sdrReader["DIE_CIUDAD"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_CIUDAD"]) : "";
            objDireccion.DIE_CALLE_PRINCIPAL = sdrReader["DIE_CALLE_PRINCIPAL"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_CALLE_PRINCIPAL"]) : "";
            objDireccion.DIE_NUMERO = sdrReader["DIE_NUMERO"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_NUMERO"]) : "";
            objDireccion.DIE_CALLE_INTERSECCION = sdrReader["DIE_CALLE_INTERSECCION"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_CALLE_INTERSECCION"]) : "";
            objDireccion.DIE_SECTOR = sdrReader["DIE_SECTOR"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_SECTOR"]) : "";
            objDireccion.DIE_OBSERVACIONES = sdrReader["DIE_OBSERVACIONES"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_OBSERVACIONES"]) : "";
            // A NULL state becomes 0. If the object is then passed to funUpdate unchanged, that 0
            // is what goes out as @intEstado.
            objDireccion.DIE_ESTADO = sdrReader["DIE_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["DIE_ESTADO"]) : 0;
            objDireccion.DIE_TIPO_ID = sdrReader["DIE_TIPO_ID"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_TIPO_ID"]) : "";
            return objDireccion;
        }
        #endregion

    }
}
