/*
 * Registers a customer from the command-line arguments, with one home address and one weekly
 * visit, then reads the saved records back and prints them. It first checks the argument count and
 * that the identification is not already registered. It then opens one connection and transaction,
 * inserts the customer, passes the ID that insert returns to the address and visit inserts, and
 * commits. The reads run only after the commit, once that connection is closed.
 */
using System;
using System.Data.SqlClient;
using Datos;
using TerceroLogica;

/************************************************************
 * Ejemplo: lo que hace una pantalla del punto de venta al registrar
 * un cliente con su dirección y su día de visita.
 * Uso: Example <identificacion> <nombre>
 ************************************************************/
public static class Program
{
    const int intEmpresa = 1;
    const string strTipo = "CLI";

    public static int Main(string[] args)
    {
        // Exit code 2 means too few arguments, 1 means an identification that is already
        // registered, and 0 means success.
        if (args.Length < 2)
        {
            Console.Error.WriteLine("uso: Example <identificacion> <nombre>");
            return 2;
        }

        clsTercero objTercero = new clsTercero { TER_EMP_ID = intEmpresa, TER_TIPO_IDENTIFICACION = "CED",
                                                 TER_IDENTIFICACION = args[0], TER_NOMBRE = args[1], TER_RAZONSOCIAL = args[1],
                                                 TER_TIPO_CLIENTE = "MINORISTA", TER_CELULAR = "0991234567", TER_ESTADO = 1,
                                                 TER_USUARIO_CREA = "caja1", TIT_TIPO_TERCERO = strTipo };
        // The check runs before any connection is opened here, so a duplicate ends the program
        // with nothing written.
        if (objTercero.funExisteIdentificacion(null))
        {
            Console.WriteLine("La identificación " + args[0] + " ya está registrada: no se registra nada.");
            return 1;
        }

        // El tercero, su dirección y su visita se guardan juntos o no se guardan.
        using (SqlConnection objConexion = new SqlConnection(SqlData.funCadenaConexion(Constantes.BDD_PUNTO_VENTA)))
        {
            objConexion.Open();
            using (SqlTransaction tran = objConexion.BeginTransaction())
            {
                // The ID must be stored before the two inserts below, which copy it into their
                // TER_ID so their rows refer to the new customer.
                objTercero.TER_ID = objTercero.funInsert(tran);
                new clsDireccion { TER_ID = objTercero.TER_ID, DIE_EMP_ID = intEmpresa, DIE_TIPO = "DOMICILIO", DIE_PAIS = "Ecuador",
                                   DIE_CIUDAD = "Quito", DIE_CALLE_PRINCIPAL = "Av. Amazonas", DIE_NUMERO = "N24-12",
                                   DIE_USUARIO_CREA = "caja1" }.funInsert(tran);
                new clsVisita { TER_ID = objTercero.TER_ID, VTR_EMP_ID = intEmpresa, VTR_ESTADO = 1, VTR_DIA = "LUNES",
                                VTR_HORA_DESDE = "09:00", VTR_HORA_HASTA = "11:00", VTR_USUARIO_CREA = "caja1" }.funInsert(tran);
                // If any insert throws, Commit is never reached, and disposing the uncommitted
                // transaction rolls back all three rows.
                tran.Commit();
            }
        }

        clsTercero objLeido = clsTercero.funSelectByID(objTercero.TER_ID, intEmpresa, strTipo);
        Console.WriteLine("Tercero " + objLeido.TER_ID + ": " + objLeido.TER_NOMBRE + " (" + objLeido.TER_TIPO_IDENTIFICACION + " "
                          + objLeido.TER_IDENTIFICACION + "), dirección: " + objLeido.DIE_DIRECCION);
        foreach (clsDireccion objDireccion in clsDireccion.funSelectTodos(objLeido.TER_ID, intEmpresa))
        {
            Console.WriteLine("  Dirección " + objDireccion.DIE_TIPO + ": " + objDireccion.DIE_CALLE_PRINCIPAL + " "
                              + objDireccion.DIE_NUMERO + ", " + objDireccion.DIE_CIUDAD + ", " + objDireccion.DIE_PAIS);
        }
        foreach (clsVisita objVisita in new clsVisita { TER_ID = objLeido.TER_ID, VTR_EMP_ID = intEmpresa }.funSelect())
        {
            Console.WriteLine("  Visita: " + objVisita.VTR_DIA + " de " + objVisita.VTR_HORA_DESDE + " a " + objVisita.VTR_HORA_HASTA);
        }
        return 0;
    }
}
