using System;
using System.Data;
using System.Data.SqlClient;

/************************************************************
 * Nombre de la Aplicación:	PuntoVenta
 * Nombre del Programa:		SqlData
 * Descripción:				Ejecuta los procedimientos almacenados de las
 *                          bases de datos nombradas en Constantes
 ************************************************************/
namespace Datos
{
    public static class SqlData
    {
        #region Conexion

        /// <summary>
        /// Arma la cadena de conexión: el servidor sale de la variable de entorno
        /// Constantes.VAR_SERVIDOR y la base de datos es la que se recibe.
        /// </summary>
        public static string funCadenaConexion(string strBaseDatos)
        {
            string strServidor = Environment.GetEnvironmentVariable(Constantes.VAR_SERVIDOR);
            if (String.IsNullOrEmpty(strServidor))
            {
                throw new InvalidOperationException("Falta la variable de entorno " + Constantes.VAR_SERVIDOR);
            }

            SqlConnectionStringBuilder objCadena = new SqlConnectionStringBuilder(strServidor);
            objCadena.InitialCatalog = strBaseDatos;
            return objCadena.ConnectionString;
        }

        /// <summary>
        /// Prepara la llamada al procedimiento; los espacios vacíos (null) del arreglo se saltan.
        /// </summary>
        static SqlCommand funComando(SqlConnection objConexion, SqlTransaction tran, string strSP, SqlParameter[] arrParam)
        {
            SqlCommand objComando = new SqlCommand(strSP, objConexion, tran);
            objComando.CommandType = CommandType.StoredProcedure;
            foreach (SqlParameter objParametro in arrParam)
            {
                if (objParametro != null)
                {
                    objComando.Parameters.Add(objParametro);
                }
            }
            return objComando;
        }

        #endregion

        #region Comandos

        /// <summary>
        /// Ejecuta el procedimiento en una conexión propia, que se cierra al terminar.
        /// </summary>
        static T funEjecutar<T>(string strBaseDatos, string strSP, SqlParameter[] arrParam, Func<SqlCommand, T> funAccion)
        {
            using (SqlConnection objConexion = new SqlConnection(funCadenaConexion(strBaseDatos)))
            {
                objConexion.Open();
                using (SqlCommand objComando = funComando(objConexion, null, strSP, arrParam))
                {
                    return funAccion(objComando);
                }
            }
        }

        public static object Scalar(string strBaseDatos, string strSP, SqlParameter[] arrParam)
        {
            return funEjecutar(strBaseDatos, strSP, arrParam, objComando => objComando.ExecuteScalar());
        }

        public static object Scalar(SqlTransaction tran, string strSP, SqlParameter[] arrParam)
        {
            using (SqlCommand objComando = funComando(tran.Connection, tran, strSP, arrParam))
            {
                return objComando.ExecuteScalar();
            }
        }

        /// <summary>
        /// Devuelve el número de filas afectadas.
        /// </summary>
        public static int NonQuery(string strBaseDatos, string strSP, SqlParameter[] arrParam)
        {
            return funEjecutar(strBaseDatos, strSP, arrParam, objComando => objComando.ExecuteNonQuery());
        }

        public static int NonQuery(SqlTransaction tran, string strSP, SqlParameter[] arrParam)
        {
            using (SqlCommand objComando = funComando(tran.Connection, tran, strSP, arrParam))
            {
                return objComando.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// La conexión se cierra cuando se cierra o libera el lector.
        /// </summary>
        public static SqlDataReader Reader(string strBaseDatos, string strSP, SqlParameter[] arrParam)
        {
            SqlConnection objConexion = new SqlConnection(funCadenaConexion(strBaseDatos));
            try
            {
                objConexion.Open();
                using (SqlCommand objComando = funComando(objConexion, null, strSP, arrParam))
                {
                    return objComando.ExecuteReader(CommandBehavior.CloseConnection);
                }
            }
            catch
            {
                objConexion.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Recibe primero el procedimiento y después la base de datos.
        /// </summary>
        public static DataTable GetData(string strSP, string strBaseDatos, SqlParameter[] arrParam)
        {
            DataTable dtbDatos = new DataTable();
            using (SqlConnection objConexion = new SqlConnection(funCadenaConexion(strBaseDatos)))
            using (SqlDataAdapter objAdaptador = new SqlDataAdapter(funComando(objConexion, null, strSP, arrParam)))
            {
                objAdaptador.Fill(dtbDatos);
            }
            return dtbDatos;
        }

        #endregion
    }
}
