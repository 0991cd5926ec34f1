/*
 * Integration tests for partner records: insert, lookup by id, update, partial-match searches,
 * accounting-account links and report tables. Helpers insert partners with fixed data and random
 * identifications, and funRegistrarTres makes three whose identification, name and business-name
 * texts all contain one run key. Because searches and reports read a shared database, assertions
 * filter or search by that key so rows from other runs do not count. The accounting test seeds
 * Contabilidad.CON_PLAN_CUENTAS straight into MariaDB before linking an account.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Xunit;

namespace TerceroLogica.Tests
{
    public class clsTerceroTests
    {
        /// <summary>
        /// All fields except empresa, identification, name, business name and partner type are
        /// fixed, so reads can compare against literals; PLC_ID and TER_PADRE_ID keep their
        /// defaults.
        /// </summary>
        static clsTercero funTercero(int intEmpId, string strIdentificacion, string strNombre, string strRazon, string strTipo)
        {
            return new clsTercero { TER_EMP_ID = intEmpId, TER_IDENTIFICACION = strIdentificacion, TER_TIPO_IDENTIFICACION = "CED",
                                    TER_NOMBRE = strNombre, TER_APELLIDO = "Pérez", TER_RAZONSOCIAL = strRazon,
                                    TER_TIPO_CLIENTE = "MAYORISTA", TER_CELULAR = "0991234567", TER_TELEFONO = "022345678",
                                    TER_CORREO = "ventas@ejemplo.ec", TER_ESTADO = 1, TER_CONTRIBUYENTE_ESPECIAL = 1,
                                    TER_TIEMPO_ENTREGA = "48 horas", TER_CUPO_CREDITO = 1500.50m, TER_ESTADO_CREDITO = 1,
                                    TER_DIAS_CREDITO = 30, TER_TIPO_PAGO = "CREDITO", TER_USUARIO_CREA = "ana",
                                    TIT_TIPO_TERCERO = strTipo };
        }

        /// <summary>Three partners whose texts share a key no other run has: two clients and a supplier.</summary>
        static List<clsTercero> funRegistrarTres(out string strClave)
        {
            int intEmpId = clsPrueba.funNuevoId();
            // For a key such as 4821937, identifications become 14821937, 24821937 and 34821937,
            // so a partial search on the key reaches all three.
            strClave = clsPrueba.funNuevoId().ToString();
            List<clsTercero> lstTerceros = new List<clsTercero> {
                funTercero(intEmpId, "1" + strClave, "Ana " + strClave, "Ferretería " + strClave, "CLI"),
                funTercero(intEmpId, "2" + strClave, "Beto " + strClave, "Bazar " + strClave, "CLI"),
                funTercero(intEmpId, "3" + strClave, "Ana " + strClave, "Ferretería " + strClave, "PRO") };
            // Only Beto is MINORISTA, which lets the report filter by client type pick him alone.
            lstTerceros[1].TER_TIPO_CLIENTE = "MINORISTA";
            lstTerceros.ForEach(t => t.TER_ID = t.funInsert(null));
            return lstTerceros;
        }

        [Fact]
        public void RegistraUnTerceroYLoLeePorId()
        {
            int intEmpId = clsPrueba.funNuevoId();
            clsTercero objNuevo = funTercero(intEmpId, clsPrueba.funNuevoId().ToString(), "María", "Comercial María", "CLI");
            objNuevo.PLC_ID = 77;
            // funExisteIdentificacion is false before the insert and true after it for the same
            // identification.
            Assert.False(objNuevo.funExisteIdentificacion(null));
            int intId = objNuevo.funInsert(null);
            Assert.True(objNuevo.funExisteIdentificacion(null));
            // The address is stored so the by-id reads can return it joined as DIE_DIRECCION.
            new clsDireccion { TER_ID = intId, DIE_EMP_ID = intEmpId, DIE_TIPO = "DOMICILIO", DIE_CALLE_PRINCIPAL = "Amazonas",
                               DIE_NUMERO = "N24-12", DIE_CIUDAD = "Quito" }.funInsert(null);

            // funSelectByID and funSelectByIDR are expected to fill the same fields with the same
            // values.
            foreach (clsTercero objLeido in new[] { clsTercero.funSelectByID(intId, intEmpId, "CLI"), clsTercero.funSelectByIDR(intId, intEmpId, "CLI") })
            {
                Assert.Equal(intId, objLeido.TER_ID);
                Assert.Equal(intEmpId, objLeido.TER_EMP_ID);
                Assert.Equal(objNuevo.TER_IDENTIFICACION, objLeido.TER_IDENTIFICACION);
                Assert.Equal("CED", objLeido.TER_TIPO_IDENTIFICACION);
                Assert.Equal("María", objLeido.TER_NOMBRE);
                Assert.Equal("0991234567", objLeido.TER_CELULAR);
                Assert.Equal("022345678", objLeido.TER_TELEFONO);
                Assert.Equal("ventas@ejemplo.ec", objLeido.TER_CORREO);
                Assert.Equal("Comercial María", objLeido.TER_RAZONSOCIAL);
                Assert.Equal(1, objLeido.TER_ESTADO);
                Assert.Equal("Amazonas N24-12 Quito", objLeido.DIE_DIRECCION);
                Assert.Equal(30, objLeido.TER_DIAS_CREDITO);
                Assert.Equal(1500.50m, objLeido.TER_CUPO_CREDITO);
                Assert.Equal(1, objLeido.TER_ESTADO_CREDITO);
                // The PLC_ID set before funInsert is read back, so the insert also stores the
                // account link.
                Assert.Equal(77, objLeido.PLC_ID);
            }
            // The partner exists only as CLI; asking for PRO, or for an unknown id, yields an
            // object with TER_ID 0 rather than null.
            Assert.Equal(0, clsTercero.funSelectByID(intId, intEmpId, "PRO").TER_ID);
            Assert.Equal(0, clsTercero.funSelectByIDR(clsPrueba.funNuevoId(), intEmpId, "CLI").TER_ID);
        }

        [Fact]
        public void ActualizaUnTercero()
        {
            int intEmpId = clsPrueba.funNuevoId();
            clsTercero objTercero = funTercero(intEmpId, clsPrueba.funNuevoId().ToString(), "Jorge", "Jorge y Cía", "CLI");
            objTercero.TER_ID = objTercero.funInsert(null);

            objTercero.TER_NOMBRE = "Jorge Luis";
            objTercero.TER_CORREO = "jorge@ejemplo.ec";
            objTercero.TER_CUPO_CREDITO = 250.75m;
            objTercero.TER_DIAS_CREDITO = 60;
            objTercero.TER_ESTADO = 0;
            objTercero.TER_USUARIO_MODIFICA = "luis";
            Assert.Equal(1, objTercero.funUpdate(null));

            clsTercero objLeido = clsTercero.funSelectByID(objTercero.TER_ID, intEmpId, "CLI");
            Assert.Equal("Jorge Luis", objLeido.TER_NOMBRE);
            Assert.Equal("jorge@ejemplo.ec", objLeido.TER_CORREO);
            Assert.Equal(250.75m, objLeido.TER_CUPO_CREDITO);
            Assert.Equal(60, objLeido.TER_DIAS_CREDITO);
            Assert.Equal(0, objLeido.TER_ESTADO);
        }

        [Fact]
        public void BuscaTercerosPorIdentificacionNombresYRazonSocial()
        {
            string strClave;
            List<clsTercero> lstTerceros = funRegistrarTres(out strClave);
            int intAna = lstTerceros[0].TER_ID, intBeto = lstTerceros[1].TER_ID, intProveedor = lstTerceros[2].TER_ID;

            // funSelectIdentificacion matches the exact identification within one empresa; Single
            // fails if any other row matches.
            clsTercero objExacto = clsTercero.funSelectIdentificacion("1" + strClave, lstTerceros[0].TER_EMP_ID).Single();
            Assert.Equal(intAna, objExacto.TER_ID);
            Assert.Equal("Pérez", objExacto.TER_APELLIDO);
            Assert.Equal(1, objExacto.TER_CONTRIBUYENTE_ESPECIAL);
            Assert.Equal("MAYORISTA", objExacto.TER_TIPO_CLIENTE);
            Assert.Equal("48 horas", objExacto.TER_TIEMPO_ENTREGA);
            Assert.Equal("CLI", objExacto.TIT_TIPO_TERCERO);

            // All three identifications contain the key, but the third belongs to a supplier, so
            // the CLI search returns only the two clients, in insertion order.
            Assert.Equal(new[] { intAna, intBeto }, clsTercero.funSelectLikeIdentificacion(strClave, "CLI").Select(t => t.TER_ID));
            Assert.Equal(new[] { intAna }, clsTercero.funSelectLikeNombres("Ana " + strClave, "CLI").Select(t => t.TER_ID));
            // "Pérez" is the surname of every helper-made partner, so the name search matches the
            // surname too and reaches other runs' rows; keeping names that end with the key leaves
            // only this run's supplier.
            Assert.Equal(new[] { intProveedor }, clsTercero.funSelectLikeNombres("Pérez", "PRO").Where(t => t.TER_NOMBRE.EndsWith(strClave)).Select(t => t.TER_ID));
            Assert.Equal(new[] { intBeto }, clsTercero.funSelectLikeRazon("Bazar " + strClave, "CLI").Select(t => t.TER_ID));
            // funSelectFiltro takes no partner type, so the client Ana and the supplier sharing
            // her business name both come back.
            List<clsTercero> lstFiltro = clsTercero.funSelectFiltro("Ferretería " + strClave);
            Assert.Equal(new[] { intAna, intProveedor }, lstFiltro.Select(t => t.TER_ID));
            Assert.Equal("Ferretería " + strClave, lstFiltro[0].TER_RAZONSOCIAL);
        }

        [Fact]
        public void EnlazaYCambiaLaCuentaContable()
        {
            string strCodigo = clsPrueba.funNuevoId().ToString();
            clsPrueba.subEjecutarMariaDB("INSERT INTO Contabilidad.CON_PLAN_CUENTAS (PLC_CODIGO, PLC_DESCRIPCION) VALUES (@p0, @p1), (@p2, @p3)",
                                         strCodigo + ".01", "Clientes nacionales", strCodigo + ".02", "Clientes del exterior");
            int intNacional = clsCuentasContables.funSelectPLC(strCodigo + ".01").PLC_ID;
            int intExterior = clsCuentasContables.funSelectPLC(strCodigo + ".02").PLC_ID;
            // The two plan rows were inserted in one statement, and their PLC_IDs are expected to
            // be consecutive.
            Assert.Equal(intNacional + 1, intExterior);
            // An unknown code yields PLC_ID 0 rather than null.
            Assert.Equal(0, clsCuentasContables.funSelectPLC(strCodigo + ".99").PLC_ID);

            int intEmpId = clsPrueba.funNuevoId();
            clsTercero objTercero = funTercero(intEmpId, strCodigo, "Rosa", "Rosa S.A.", "CLI");
            objTercero.TER_ID = objTercero.funInsert(null);
            // The partner was inserted without PLC_ID, so no account is linked yet and the read
            // gives PLC_ID 0.
            Assert.Equal(0, clsTercero.funSelectCuentaContable(objTercero.TER_ID, intEmpId, "CLI").PLC_ID);
            objTercero.PLC_ID = intNacional;
            // funInsertCuenta links the account held in PLC_ID; funUpdateCuenta later replaces it,
            // and the account's description comes back with the link.
            Assert.True(objTercero.funInsertCuenta(null) > 0);
            clsTercero objCuenta = clsTercero.funSelectCuentaContable(objTercero.TER_ID, intEmpId, "CLI");
            Assert.Equal(intNacional, objCuenta.PLC_ID);
            Assert.Equal("Clientes nacionales", objCuenta.PLC_DESCRIPCION);

            objTercero.PLC_ID = intExterior;
            Assert.Equal(1, objTercero.funUpdateCuenta(null));
            objCuenta = clsTercero.funSelectCuentaContable(objTercero.TER_ID, intEmpId, "CLI");
            Assert.Equal(intExterior, objCuenta.PLC_ID);
            Assert.Equal("Clientes del exterior", objCuenta.PLC_DESCRIPCION);
            Assert.Equal(intExterior, clsTercero.funSelectByID(objTercero.TER_ID, intEmpId, "CLI").PLC_ID);
        }

        [Fact]
        public void ReporteDeTercerosYEmpresasProveedoras()
        {
            string strClave;
            List<clsTercero> lstTerceros = funRegistrarTres(out strClave);
            // Keeps only rows whose identification ends with this run's key and returns their
            // TER_IDs in table order.
            Func<DataTable, int[]> funIds = dtb => dtb.Rows.Cast<DataRow>()
                .Where(r => Convert.ToString(r["TER_IDENTIFICACION"]).EndsWith(strClave))
                .Select(r => Convert.ToInt32(r["TER_ID"])).ToArray();

            // Null and empty filters are expected to return all three partners, clients and
            // supplier alike, in insertion order.
            Assert.Equal(lstTerceros.Select(t => t.TER_ID), funIds(clsTercero.funDatosTercero(null, "", null, null, null)));
            // CLI, MAYORISTA, CED and a name search for "Ana " plus the key leave only Ana: Beto
            // is MINORISTA and the supplier is PRO.
            Assert.Equal(new[] { lstTerceros[0].TER_ID }, funIds(clsTercero.funDatosTercero("CLI", "MAYORISTA", "CED", "NOMBRES", "Ana " + strClave)));
            // An empty identification type does not filter; the IDENTIFICACION search on the key
            // plus MINORISTA picks Beto alone.
            Assert.Equal(new[] { lstTerceros[1].TER_ID }, funIds(clsTercero.funDatosTercero("CLI", "MINORISTA", "", "IDENTIFICACION", strClave)));

            DataTable dtbProveedores = clsTercero.funEmpresasPro();
            Assert.Equal(new[] { lstTerceros[2].TER_ID }, funIds(dtbProveedores));
            Assert.Equal("Ferretería " + strClave, dtbProveedores.Select("TER_ID = " + lstTerceros[2].TER_ID)[0]["TER_RAZONSOCIAL"]);
        }
    }
}
