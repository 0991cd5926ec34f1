/*
 * Integration tests that store classification and coverage rows for a random tercero and empresa
 * through the library, then read them back to check list order, single-row lookups, existence
 * checks and updates. Ids come from clsPrueba.funNuevoId so these rows stay apart from other runs
 * in the shared database, and every write passes null for the transaction. Coverage types are
 * seeded straight into MariaDB first, since the coverage list is expected to carry their
 * descriptions.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TerceroLogica.Tests
{
    public class clsClasificacionCoberturaTests
    {
        [Fact]
        public void ClasificaUnTerceroYCambiaLaClasificacion()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            foreach (int intTipo in new[] { 10, 20 })
            {
                Assert.True(new clsClasificacion { TER_ID = intTerId, CSF_EMP_ID = intEmpId, CSF_TIPO_ID = intTipo, CSF_PADRE_ID = 1,
                                                   CSF_ESTADO = 1, CSF_USUARIO_CREA = "ana" }.funInsert(null) > 0);
            }
            clsClasificacion objConsulta = new clsClasificacion { TER_ID = intTerId, CSF_EMP_ID = intEmpId, CSF_TIPO_ID = 20 };
            List<clsClasificacion> lstTodas = objConsulta.funSelect();
            // objConsulta carries tipo 20, yet funSelect is expected to return both rows in
            // insertion order, so the tipo does not narrow the list.
            Assert.Equal(new[] { 10, 20 }, lstTodas.Select(c => c.CSF_TIPO_ID));
            Assert.Equal(lstTodas[1].CSF_ID, objConsulta.funSelectUno().CSF_ID);
            // A tipo with no row yields an object whose CSF_ID is 0, not null.
            Assert.Equal(0, new clsClasificacion { TER_ID = intTerId, CSF_EMP_ID = intEmpId, CSF_TIPO_ID = 30 }.funSelectUno().CSF_ID);

            // No CSF_ID is set, only tercero, empresa and tipo 20, and the update is expected to
            // change exactly one row.
            Assert.Equal(1, new clsClasificacion { TER_ID = intTerId, CSF_EMP_ID = intEmpId, CSF_TIPO_ID = 20, CSF_PADRE_ID = 7,
                                                   CSF_ESTADO = 0, CSF_USUARIO_MODIFICA = "luis" }.funUpdate(null));
            clsClasificacion objLeida = objConsulta.funSelectUno();
            Assert.Equal(intTerId, objLeida.TER_ID);
            Assert.Equal(intEmpId, objLeida.CSF_EMP_ID);
            Assert.Equal(7, objLeida.CSF_PADRE_ID);
            Assert.Equal(0, objLeida.CSF_ESTADO);
            // The creator written at insert must survive the update, which only adds the modifier.
            Assert.Equal("ana", objLeida.CSF_USUARIO_CREA);
            Assert.Equal("luis", objLeida.CSF_USUARIO_MODIFICA);
            // lstTodas was read before the update, so its tipo 10 entry still shows the inserted
            // state 1.
            Assert.Equal(1, lstTodas[0].CSF_ESTADO);
        }

        [Fact]
        public void CoberturasDeUnTercero()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            int intZona = clsPrueba.funNuevoId(), intRuta = clsPrueba.funNuevoId();
            clsPrueba.subEjecutarMariaDB("INSERT INTO PuntoVenta.PTV_TIPO_COBERTURA (TCO_ID, TCO_DESCRIPCION) VALUES (@p0, @p1), (@p2, @p3)",
                                         intZona, "Zona", intRuta, "Ruta");
            clsCobertura objNorte = new clsCobertura { TER_ID = intTerId, CBR_EMP_ID = intEmpId, CBR_TIPO_ID = "3",
                                                       CBR_TIPO_COB_ID = intZona.ToString(), CBR_ESTADO = 1, CBR_USUARIO_CREA = "ana",
                                                       CBR_DESCRIPCION = "Norte", CBR_PADRE_ID = "9" };
            // funSelectExist is false before the insert and true after it, for the same key
            // fields.
            Assert.False(objNorte.funSelectExist(null));
            Assert.True(objNorte.funInsert(null) > 0);
            Assert.True(objNorte.funSelectExist(null));
            new clsCobertura { TER_ID = intTerId, CBR_EMP_ID = intEmpId, CBR_TIPO_ID = "3", CBR_TIPO_COB_ID = intRuta.ToString(),
                               CBR_ESTADO = 1, CBR_USUARIO_CREA = "ana", CBR_DESCRIPCION = "Ruta 5" }.funInsert(null);

            List<clsCobertura> lstCoberturas = objNorte.funSelect();
            Assert.Equal(new[] { "Zona", "Ruta" }, lstCoberturas.Select(c => c.CBR_TIPO_COB_DESC));
            Assert.Equal(new[] { "Norte", "Ruta 5" }, lstCoberturas.Select(c => c.CBR_DESCRIPCION));
            // The Ruta coverage had no CBR_PADRE_ID and is expected back as an empty string rather
            // than null.
            Assert.Equal(new[] { "9", "" }, lstCoberturas.Select(c => c.CBR_PADRE_ID));
            Assert.Equal("3", lstCoberturas[0].CBR_TIPO_ID);
            Assert.Equal(intZona.ToString(), lstCoberturas[0].CBR_TIPO_COB_ID);

            objNorte.CBR_DESCRIPCION = "Norte y centro";
            objNorte.CBR_ESTADO = 0;
            objNorte.CBR_USUARIO_MODIFICA = "luis";
            // The insert's return value was never stored in objNorte; the result 1, and the Ruta
            // row still at state 1 below, show that the update changes only the Zona coverage.
            Assert.Equal(1, objNorte.funUpdate(null));
            clsCobertura objLeida = objNorte.funSelect()[0];
            Assert.Equal("Norte y centro", objLeida.CBR_DESCRIPCION);
            Assert.Equal(0, objLeida.CBR_ESTADO);
            Assert.Equal("ana", objLeida.CBR_USUARIO_CREA);
            Assert.Equal("luis", objLeida.CBR_USUARIO_MODIFICA);
            Assert.Equal(1, objNorte.funSelect()[1].CBR_ESTADO);
        }
    }
}
