using System;
using System.Data.SqlClient;
using Datos;
using MySqlConnector;

namespace TerceroLogica.Tests
{
    /// <summary>
    /// Ids that no other test or earlier run has used, and the caller's own transactions.
    /// </summary>
    static class clsPrueba
    {
        public static int funNuevoId()
        {
            return Random.Shared.Next(1000000, int.MaxValue);
        }

        public static SqlConnection funConexion(string strBaseDatos)
        {
            SqlConnection objConexion = new SqlConnection(SqlData.funCadenaConexion(strBaseDatos));
            objConexion.Open();
            return objConexion;
        }

        /// <summary>
        /// Stores rows that nothing in the library writes, straight into MariaDB; the values go
        /// as @p0, @p1, ...
        /// </summary>
        public static void subEjecutarMariaDB(string strSentencia, params object[] arrValores)
        {
            using (MySqlConnection objConexion = new MySqlConnection(Environment.GetEnvironmentVariable("TERCERO_MARIADB")))
            using (MySqlCommand objComando = new MySqlCommand(strSentencia, objConexion))
            {
                for (int i = 0; i < arrValores.Length; i++)
                {
                    objComando.Parameters.AddWithValue("@p" + i, arrValores[i]);
                }
                objConexion.Open();
                objComando.ExecuteNonQuery();
            }
        }
    }
}
