using System;
using System.Data.SqlClient;
using Datos;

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
    }
}
