/*
 * Integration tests for the per-type rows of a partner: a partner can hold several types, each
 * type carries its own credit terms and SAP code, and contacts are partners of type CON linked to
 * a parent. funRegistrar creates the partner and its first type row through clsTercero.funInsert;
 * clsTipoTercero then adds, updates and lists type rows.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace TerceroLogica.Tests
{
    public class clsTipoTerceroTests
    {
        /// <summary>
        /// TER_PADRE_ID becomes the type row's TIT_ID_PADRE, as the contact test reads back; the
        /// new TER_ID is returned.
        /// </summary>
        static int funRegistrar(int intEmpId, string strTipo, int intPadre, string strRazon)
        {
            return new clsTercero { TER_EMP_ID = intEmpId, TER_IDENTIFICACION = clsPrueba.funNuevoId().ToString(),
                                    TER_TIPO_IDENTIFICACION = "CED", TER_RAZONSOCIAL = strRazon, TER_CELULAR = "0998765432",
                                    TER_CORREO = "contacto@ejemplo.ec", TER_ESTADO = 1, TER_PADRE_ID = intPadre,
                                    TIT_TIPO_TERCERO = strTipo, TER_USUARIO_CREA = "ana" }.funInsert(null);
        }

        [Fact]
        public void UnTerceroConDosTipos()
        {
            int intEmpId = clsPrueba.funNuevoId();
            int intTerId = funRegistrar(intEmpId, "CLI", 0, "Distribuidora Andina");
            // A second type for the same partner, stored directly as a type row with parent 5.
            Assert.True(new clsTipoTercero { TER_ID = intTerId, TIT_EMP_ID = intEmpId, TIT_TIPO_TERCERO = "PRO", TIT_ID_PADRE = 5,
                                             TIT_ESTADO = 1, TIT_USUARIO_CREA = "ana" }.funInsert(null) > 0);

            List<clsTipoTercero> lstTipos = clsTipoTercero.funSelect(intTerId);
            Assert.Equal(new[] { "CLI", "PRO" }, lstTipos.Select(t => t.TIT_TIPO_TERCERO));
            // The CLI row came from funRegistrar with parent 0; the PRO row keeps the 5 given
            // above.
            Assert.Equal(new[] { 0, 5 }, lstTipos.Select(t => t.TIT_ID_PADRE));
            Assert.Equal(new[] { 1, 1 }, lstTipos.Select(t => t.TIT_ESTADO));
        }

        [Fact]
        public void CondicionesDeCreditoYCodigoSAP()
        {
            int intEmpId = clsPrueba.funNuevoId();
            int intTerId = funRegistrar(intEmpId, "CLI", 0, "Almacenes del Sur");
            string strSAP = "SAP-" + clsPrueba.funNuevoId();
            // Only tercero and type identify the row here, no TIT_EMP_ID, and the update is
            // expected to change exactly one row.
            Assert.Equal(1, new clsTipoTercero { TER_ID = intTerId, TIT_TIPO_TERCERO = "CLI", TIT_CUPO_CREDITO = 3200.25m,
                                                 TIT_ESTADO_CREDITO = 1, TIT_DIAS_CREDITO = 45, TIT_TIPO_PAGO = "CHEQUE",
                                                 TIT_CODIGO_SAP = strSAP, TIT_USUARIO_MODIFICA = "luis" }.funUpdate(null));

            clsTipoTercero objCredito = clsTipoTercero.funSelectByTipo(intTerId, "CLI");
            Assert.Equal("CLI", objCredito.TIT_TIPO_TERCERO);
            // TIT_ESTADO was not part of the update and keeps the 1 written at registration.
            Assert.Equal(1, objCredito.TIT_ESTADO);
            Assert.Equal(3200.25m, objCredito.TIT_CUPO_CREDITO);
            Assert.Equal(1, objCredito.TIT_ESTADO_CREDITO);
            Assert.Equal(45, objCredito.TIT_DIAS_CREDITO);
            Assert.Equal("CHEQUE", objCredito.TIT_TIPO_PAGO);
            Assert.Equal(strSAP, objCredito.TIT_CODIGO_SAP);

            clsTipoTercero objSAP = clsTipoTercero.funSelectCodigoSAP(strSAP);
            Assert.Equal(intTerId, objSAP.TER_ID);
            Assert.Equal("CLI", objSAP.TIT_TIPO_TERCERO);
            // An unknown SAP code yields an object with TER_ID 0 rather than null.
            Assert.Equal(0, clsTipoTercero.funSelectCodigoSAP(strSAP + "X").TER_ID);
        }

        [Fact]
        public void ContactosDeUnTerceroYSuEstado()
        {
            int intEmpId = clsPrueba.funNuevoId();
            int intPadre = funRegistrar(intEmpId, "CLI", 0, "Textiles Quito");
            int intUno = funRegistrar(intEmpId, "CON", intPadre, "Carla Vera");
            int intDos = funRegistrar(intEmpId, "CON", intPadre, "Diego Mora");
            clsTipoTercero objPadre = new clsTipoTercero { TER_ID = intPadre, TIT_EMP_ID = intEmpId };

            // Contacts of the parent come back in insertion order, joined with their partner
            // fields such as business name, phone and mail.
            List<clsTipoTercero> lstContactos = objPadre.funSelectContactos();
            Assert.Equal(new[] { intUno, intDos }, lstContactos.Select(c => c.TER_ID));
            Assert.Equal("Carla Vera", lstContactos[0].TER_RAZONSOCIAL);
            Assert.Equal("CON", lstContactos[0].TIT_TIPO_TERCERO);
            Assert.Equal(intPadre, lstContactos[0].TIT_ID_PADRE);
            // The contact's identification type is expected in TIT_TIPO_IDENTIFICACION, matching
            // the partner's TER_TIPO_IDENTIFICACION.
            Assert.Equal("CED", lstContactos[0].TIT_TIPO_IDENTIFICACION);
            Assert.Equal("0998765432", lstContactos[0].TER_CELULAR);
            Assert.Equal("contacto@ejemplo.ec", lstContactos[0].TER_CORREO);
            Assert.Equal(1, lstContactos[0].TIT_ESTADO);

            // funUpdatePadre changes every CON row under the parent at once; both contacts count,
            // so 2.
            Assert.Equal(2, new clsTipoTercero { TIT_ID_PADRE = intPadre, TIT_EMP_ID = intEmpId, TIT_TIPO_TERCERO = "CON",
                                                 TIT_ESTADO = 0, TIT_USUARIO_MODIFICA = "luis" }.funUpdatePadre(null));
            Assert.Equal(new[] { 0, 0 }, objPadre.funSelectContactos().Select(c => c.TIT_ESTADO));
        }
    }
}
