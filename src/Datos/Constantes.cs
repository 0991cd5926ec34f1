/************************************************************
 * Nombre de la Aplicación:	PuntoVenta
 * Nombre del Programa:		Constantes
 * Descripción:				Nombres de las bases de datos que usa la capa de datos
 ************************************************************/
namespace Datos
{
    public static class Constantes
    {
        #region Bases de datos

        public const string BDD_PUNTO_VENTA = "PuntoVenta";

        public const string BDD_CONTABILIDAD = "Contabilidad";

        /// <summary>
        /// Variable de entorno con la parte del servidor de la cadena de conexión
        /// (servidor, usuario, clave); la base de datos la pone SqlData.
        /// </summary>
        public const string VAR_SERVIDOR = "TERCERO_SQL_SERVIDOR";

        #endregion
    }
}
