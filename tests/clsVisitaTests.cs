/*
 * Integration tests for visit schedules: insert, update by id, listing by tercero and empresa, and
 * behaviour inside caller transactions. The last two tests open their own SqlConnection to the
 * PuntoVenta database, begin a transaction and pass it to funInsert, then read with funSelect
 * after commit or rollback to see what was kept.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Datos;
using Xunit;

namespace TerceroLogica.Tests
{
    public class clsVisitaTests
    {
        /// <summary>
        /// Hours are fixed at 08:00 to 10:00 and the description is built from the day, so each
        /// row's text shows which day it was written for.
        /// </summary>
        static clsVisita funVisita(int intTerId, int intEmpId, string strDia)
        {
            return new clsVisita { TER_ID = intTerId, VTR_EMP_ID = intEmpId, VTR_ESTADO = 1, VTR_DIA = strDia,
                                   VTR_HORA_DESDE = "08:00", VTR_HORA_HASTA = "10:00",
                                   VTR_DESCRIPCION = "Ruta " + strDia, VTR_USUARIO_CREA = "ana" };
        }

        [Fact]
        public void InsertaActualizaYListaLasVisitas()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            int intLunes = funVisita(intTerId, intEmpId, "LUNES").funInsert(null);
            int intJueves = funVisita(intTerId, intEmpId, "JUEVES").funInsert(null);
            // New VTR_IDs are positive and grow with each insert.
            Assert.True(intJueves > intLunes && intLunes > 0);

            clsVisita objCambio = funVisita(intTerId, intEmpId, "MARTES");
            // The update targets the Thursday row by VTR_ID and overwrites its day and end hour
            // with this object's values.
            objCambio.VTR_ID = intJueves;
            objCambio.VTR_HORA_HASTA = "12:30";
            objCambio.VTR_USUARIO_MODIFICA = "luis";
            Assert.Equal(1, objCambio.funUpdate(null));
            objCambio.VTR_ID = -1;
            // An id with no row changes nothing and returns 0 without throwing.
            Assert.Equal(0, objCambio.funUpdate(null));

            List<clsVisita> lstVisitas = new clsVisita { TER_ID = intTerId, VTR_EMP_ID = intEmpId }.funSelect();
            Assert.Equal(2, lstVisitas.Count);
            Assert.Equal(intLunes, lstVisitas[0].VTR_ID);
            Assert.Equal("LUNES", lstVisitas[0].VTR_DIA);
            Assert.Equal("ana", lstVisitas[0].VTR_USUARIO_CREA);
            // A row never updated returns its modifier as an empty string rather than null.
            Assert.Equal("", lstVisitas[0].VTR_USUARIO_MODIFICA);
            clsVisita objLeida = lstVisitas[1];
            Assert.Equal(intTerId, objLeida.TER_ID);
            Assert.Equal(intEmpId, objLeida.VTR_EMP_ID);
            Assert.Equal(1, objLeida.VTR_ESTADO);
            Assert.Equal("MARTES", objLeida.VTR_DIA);
            Assert.Equal("08:00", objLeida.VTR_HORA_DESDE);
            Assert.Equal("12:30", objLeida.VTR_HORA_HASTA);
            Assert.Equal("Ruta MARTES", objLeida.VTR_DESCRIPCION);
            Assert.Equal("ana", objLeida.VTR_USUARIO_CREA);
            Assert.Equal("luis", objLeida.VTR_USUARIO_MODIFICA);
        }

        [Fact]
        public void UnErrorDeLaBaseLlegaComoSqlExceptionYLaConexionSigueSirviendo()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            using (SqlConnection objConexion = clsPrueba.funConexion(Constantes.BDD_PUNTO_VENTA))
            using (SqlTransaction tran = objConexion.BeginTransaction())
            {
                // VTR_DIA holds at most 20 characters.
                SqlException ex = Assert.Throws<SqlException>(() => funVisita(intTerId, intEmpId, new string('X', 30)).funInsert(tran));
                Assert.Equal(1406, ex.Number);
                // After the failed insert the same transaction still accepts an insert.
                funVisita(intTerId, intEmpId, "SABADO").funInsert(tran);
                tran.Commit();
            }
            // Single shows the too-long insert left no row behind once the transaction committed.
            Assert.Equal("SABADO", new clsVisita { TER_ID = intTerId, VTR_EMP_ID = intEmpId }.funSelect().Single().VTR_DIA);
        }

        [Fact]
        public void LaVisitaDeUnaTransaccionDeshechaDesaparece()
        {
            int intTerId = clsPrueba.funNuevoId(), intEmpId = clsPrueba.funNuevoId();
            using (SqlConnection objConexion = clsPrueba.funConexion(Constantes.BDD_PUNTO_VENTA))
            {
                using (SqlTransaction tran = objConexion.BeginTransaction())
                {
                    Assert.True(funVisita(intTerId, intEmpId, "LUNES").funInsert(tran) > 0);
                    // Rolling back removes the Monday visit even though funInsert returned an id.
                    tran.Rollback();
                }
                // A second transaction on the same open connection still works after the rollback.
                using (SqlTransaction tran = objConexion.BeginTransaction())
                {
                    funVisita(intTerId, intEmpId, "VIERNES").funInsert(tran);
                    tran.Commit();
                }
            }

            List<clsVisita> lstVisitas = new clsVisita { TER_ID = intTerId, VTR_EMP_ID = intEmpId }.funSelect();
            // Only the committed Friday visit is found.
            Assert.Single(lstVisitas);
            Assert.Equal("VIERNES", lstVisitas[0].VTR_DIA);
        }
    }
}
