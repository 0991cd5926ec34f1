/*
 * Integration tests for tercero addresses and for the company location table. Addresses are built
 * by one helper with every text field filled, stored with funInsert, and read back through
 * funSelectTodos, which filters by tercero and empresa, and funSelect, which filters by tercero
 * and address type. The company location is seeded straight into MariaDB and read with
 * clsDireccionEmpresa.FunSelectUno.
 */
using System.Collections.Generic;
using Xunit;

namespace TerceroLogica.Tests
{
    public class clsDireccionTests
    {
        /// <summary>
        /// Fills every column with fixed values so one read can check all of them; only tercero,
        /// empresa, type and main street vary. DIE_ESTADO starts at 0 here, which the read below
        /// compares against.
        /// </summary>
        static clsDireccion funDireccion(int intTerId, int intEmpId, string strTipo, string strCalle)
        {
            return new clsDireccion { TER_ID = intTerId, DIE_EMP_ID = intEmpId, DIE_TIPO = strTipo, DIE_PAIS = "Ecuador",
                                      DIE_REGION = "Sierra", DIE_PROVINCIA = "Pichincha", DIE_CIUDAD = "Quito",
                                      DIE_CALLE_PRINCIPAL = strCalle, DIE_NUMERO = "N24-12", DIE_CALLE_INTERSECCION = "Colón",
                                      DIE_SECTOR = "La Mariscal", DIE_OBSERVACIONES = "Junto al parque",
                                      DIE_ESTADO = 0, DIE_USUARIO_CREA = "ana" };
        }

        [Fact]
        public void ListaLasDireccionesPorEmpresaYPorTipo()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            int intCasa = funDireccion(intTerId, intEmpId, "DOMICILIO", "Amazonas").funInsert(null);
            int intOficina = funDireccion(intTerId, intEmpId, "TRABAJO", "Reina Victoria").funInsert(null);
            // Same tercero under another empresa: funSelectTodos must leave it out, while
            // funSelect by type includes it.
            funDireccion(intTerId, clsPrueba.funNuevoId(), "DOMICILIO", "Otra empresa").funInsert(null);

            List<clsDireccion> lstTodas = clsDireccion.funSelectTodos(intTerId, intEmpId);
            // funInsert returns the new DIR_ID, and the list is expected in insertion order.
            Assert.Equal(new[] { intCasa, intOficina }, lstTodas.ConvertAll(d => d.DIR_ID));
            clsDireccion objCasa = lstTodas[0];
            Assert.Equal(intTerId, objCasa.TER_ID);
            Assert.Equal("DOMICILIO", objCasa.DIE_TIPO);
            Assert.Equal("Ecuador", objCasa.DIE_PAIS);
            Assert.Equal("Sierra", objCasa.DIE_REGION);
            Assert.Equal("Pichincha", objCasa.DIE_PROVINCIA);
            Assert.Equal("Quito", objCasa.DIE_CIUDAD);
            Assert.Equal("Amazonas", objCasa.DIE_CALLE_PRINCIPAL);
            Assert.Equal("N24-12", objCasa.DIE_NUMERO);
            Assert.Equal("Colón", objCasa.DIE_CALLE_INTERSECCION);
            Assert.Equal("La Mariscal", objCasa.DIE_SECTOR);
            Assert.Equal("Junto al parque", objCasa.DIE_OBSERVACIONES);
            // Inserted with DIE_ESTADO 0 but expected back as 1, so funInsert sets the state
            // itself instead of using the property.
            Assert.Equal(1, objCasa.DIE_ESTADO);

            List<clsDireccion> lstTrabajo = clsDireccion.funSelect(intTerId, "TRABAJO");
            Assert.Single(lstTrabajo);
            Assert.Equal("Reina Victoria", lstTrabajo[0].DIE_CALLE_PRINCIPAL);
            // Two DOMICILIO rows, because funSelect does not filter by empresa and also counts the
            // other company's address.
            Assert.Equal(2, clsDireccion.funSelect(intTerId, "DOMICILIO").Count);
        }

        [Fact]
        public void ActualizaUnaDireccion()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            clsDireccion objDireccion = funDireccion(intTerId, intEmpId, "DOMICILIO", "Amazonas");
            // Storing the new DIR_ID lets funUpdate target this row.
            objDireccion.DIR_ID = objDireccion.funInsert(null);

            objDireccion.DIE_CALLE_PRINCIPAL = "Shyris";
            objDireccion.DIE_CIUDAD = "Cumbayá";
            objDireccion.DIE_ESTADO = 0;
            objDireccion.DIE_USUARIO_MODIFICA = "luis";
            Assert.Equal(1, objDireccion.funUpdate(null));

            clsDireccion objLeida = clsDireccion.funSelectTodos(intTerId, intEmpId)[0];
            Assert.Equal("Shyris", objLeida.DIE_CALLE_PRINCIPAL);
            Assert.Equal("Cumbayá", objLeida.DIE_CIUDAD);
            // Unlike the insert, the update does write DIE_ESTADO, so 0 is read back.
            Assert.Equal(0, objLeida.DIE_ESTADO);
        }

        [Fact]
        public void LeeLaUbicacionDeUnaEmpresa()
        {
            int intEmpId = clsPrueba.funNuevoId();
            clsPrueba.subEjecutarMariaDB("INSERT INTO PuntoVenta.PTV_DIRECCION_EMPRESA (EMP_ID, DIE_PAIS, DIE_REGION, DIE_PROVINCIA, DIE_CIUDAD) VALUES (@p0, @p1, @p2, @p3, @p4)",
                                         intEmpId, "Ecuador", "Costa", "Guayas", "Guayaquil");

            List<clsDireccionEmpresa> lstEmpresa = clsDireccionEmpresa.FunSelectUno(intEmpId);
            Assert.Single(lstEmpresa);
            Assert.Equal(intEmpId, lstEmpresa[0].EMP_ID);
            Assert.Equal("Ecuador", lstEmpresa[0].DIE_PAIS);
            Assert.Equal("Costa", lstEmpresa[0].DIE_REGION);
            Assert.Equal("Guayas", lstEmpresa[0].DIE_PROVINCIA);
            Assert.Equal("Guayaquil", lstEmpresa[0].DIE_CIUDAD);
            // An empresa with no location gives an empty list, not null.
            Assert.Empty(clsDireccionEmpresa.FunSelectUno(clsPrueba.funNuevoId()));
        }
    }
}
