/*
 * Accepts SQL Server client connections on a loopback port and runs each stored-procedure call on
 * a MariaDB connection that each session opens. Main starts one clsSesion per TCP client on a
 * thread-pool task. The session reads whole TDS messages, dispatches on packet type and writes the
 * reply built with clsTds. Unlike SQL Server, the login is not authenticated: only the packet size
 * and database name are read from LOGIN7.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using MySqlConnector;

/************************************************************
 * Stand-in for SQL Server (not the real server). It listens on a
 * loopback port, speaks the part of TDS that System.Data.SqlClient
 * uses and hands every stored-procedure call on to the MariaDB
 * procedure of the same name, in the MariaDB database named like the
 * login's database. It holds no logic of the project.
 *
 * Uso: SqlServer <puerto> "<cadena de conexión de MariaDB sin base>"
 ************************************************************/
namespace SqlServerSustituto
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int intPuerto = int.Parse(args[0]);
            string strMariaDB = args[1];
            TcpListener objEscucha = new TcpListener(IPAddress.Loopback, intPuerto);
            objEscucha.Start();
            Console.WriteLine("Sustituto de SQL Server escuchando en 127.0.0.1:" + intPuerto);
            while (true)
            {
                TcpClient objCliente = objEscucha.AcceptTcpClient();
                Task.Run(() => new clsSesion(objCliente, strMariaDB).subAtender());
            }
        }
    }

    /// <summary>
    /// Una sesión de cliente: una conexión TCP y su conexión a MariaDB.
    /// </summary>
    public class clsSesion
    {
        readonly TcpClient objCliente;
        readonly NetworkStream objFlujo;
        readonly string strMariaDB;
        MySqlConnection objMaria;
        int intTamanoPaquete = 4096;
        long lngTransaccion;

        public clsSesion(TcpClient objCliente, string strMariaDB)
        {
            this.objCliente = objCliente;
            this.objFlujo = objCliente.GetStream();
            this.strMariaDB = strMariaDB;
        }

        public void subAtender()
        {
            try
            {
                byte bytTipo, bytEstado;
                byte[] arrMensaje;
                // When a message carries the reset flag, SQL Server resets all session state, but
                // this stub only rolls back on MariaDB.
                while ((arrMensaje = funLeerMensaje(out bytTipo, out bytEstado)) != null)
                {
                    // 0x08: el cliente reabre una conexión del pool; nada queda abierto de antes.
                    if ((bytEstado & 0x08) != 0 && objMaria != null)
                        subEjecutarMaria("ROLLBACK");

                    switch (bytTipo)
                    {
                        case clsTds.PAQ_PRELOGIN:
                            subEnviar(clsTds.funPrelogin());
                            break;
                        case clsTds.PAQ_LOGIN7:
                            subLogin(arrMensaje);
                            break;
                        case clsTds.PAQ_RPC:
                            subEnviar(funRpc(arrMensaje));
                            break;
                        case clsTds.PAQ_TRANSACCION:
                            subEnviar(funTransaccion(arrMensaje));
                            break;
                        // SQL Server stops a running request on attention, but here each call runs
                        // to completion before the next message is read, so only the
                        // acknowledgement is sent.
                        case clsTds.PAQ_ATENCION:
                            clsTds objAtencion = new clsTds();
                            objAtencion.subDone(clsTds.DONE_ATTN, 0);
                            subEnviar(objAtencion.funBytes());
                            break;
                        // Unlike SQL Server, SQL batches and other message types are refused with
                        // error 50000, so client code that sends plain command text fails here.
                        default:
                            clsTds objError = new clsTds();
                            objError.subError(50000, "El sustituto de SQL Server solo atiende procedimientos almacenados.", null);
                            objError.subDone(clsTds.DONE_ERROR, 0);
                            subEnviar(objError.funBytes());
                            break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            finally
            {
                objMaria?.Dispose();
                objCliente.Dispose();
            }
        }

        #region Paquetes

        /// <summary>Lee un mensaje entero (todos sus paquetes); null cuando el cliente cierra.</summary>
        byte[] funLeerMensaje(out byte bytTipo, out byte bytEstado)
        {
            MemoryStream objMensaje = new MemoryStream();
            byte[] arrCabecera = new byte[8];
            bytTipo = 0;
            bytEstado = 0;
            bool blnPrimero = true;
            do
            {
                if (!funLeerExacto(arrCabecera)) return null;
                bytTipo = arrCabecera[0];
                if (blnPrimero) bytEstado = arrCabecera[1];
                blnPrimero = false;
                byte[] arrDatos = new byte[((arrCabecera[2] << 8) | arrCabecera[3]) - 8];
                if (!funLeerExacto(arrDatos)) return null;
                objMensaje.Write(arrDatos, 0, arrDatos.Length);
            } while ((arrCabecera[1] & 0x01) == 0);
            return objMensaje.ToArray();
        }

        bool funLeerExacto(byte[] arrDestino)
        {
            int intLeidos = 0;
            while (intLeidos < arrDestino.Length)
            {
                int n = objFlujo.Read(arrDestino, intLeidos, arrDestino.Length - intLeidos);
                if (n == 0) return false;
                intLeidos += n;
            }
            return true;
        }

        /// <summary>Envía una respuesta partida en paquetes del tamaño acordado.</summary>
        void subEnviar(byte[] arrRespuesta)
        {
            int intMaximo = intTamanoPaquete - 8;
            int intPosicion = 0;
            byte bytNumero = 1;
            do
            {
                int intLargo = Math.Min(intMaximo, arrRespuesta.Length - intPosicion);
                bool blnUltimo = intPosicion + intLargo >= arrRespuesta.Length;
                byte[] arrPaquete = new byte[intLargo + 8];
                arrPaquete[0] = clsTds.PAQ_RESPUESTA;
                arrPaquete[1] = (byte)(blnUltimo ? 0x01 : 0x00);
                arrPaquete[2] = (byte)(arrPaquete.Length >> 8);
                arrPaquete[3] = (byte)arrPaquete.Length;
                arrPaquete[6] = bytNumero++;
                Buffer.BlockCopy(arrRespuesta, intPosicion, arrPaquete, 8, intLargo);
                objFlujo.Write(arrPaquete, 0, arrPaquete.Length);
                intPosicion += intLargo;
            } while (intPosicion < arrRespuesta.Length);
        }

        #endregion

        #region Login y transacciones

        void subLogin(byte[] arrLogin)
        {
            int intPedido = BitConverter.ToInt32(arrLogin, 8);
            if (intPedido >= 512 && intPedido <= 32767) intTamanoPaquete = intPedido;
            // Offset y largo (en caracteres) del nombre de la base de datos.
            int intOffset = BitConverter.ToUInt16(arrLogin, 68);
            int intLargo = BitConverter.ToUInt16(arrLogin, 70);
            string strBase = Encoding.Unicode.GetString(arrLogin, intOffset, intLargo * 2);

            clsTds objRespuesta = new clsTds();
            try
            {
                MySqlConnectionStringBuilder objCadena = new MySqlConnectionStringBuilder(strMariaDB);
                objCadena.Database = strBase;
                objCadena.TreatTinyAsBoolean = false;
                objMaria = new MySqlConnection(objCadena.ConnectionString);
                objMaria.Open();
            }
            catch (MySqlException ex)
            {
                objRespuesta.subError(4060, "Cannot open database \"" + strBase + "\": " + ex.Message, null);
                objRespuesta.subDone(clsTds.DONE_ERROR, 0);
                subEnviar(objRespuesta.funBytes());
                return;
            }
            objRespuesta.subLoginAck(intTamanoPaquete);
            subEnviar(objRespuesta.funBytes());
        }

        /// <summary>Begin (5), commit (7) y rollback (8) sobre la conexión de MariaDB.</summary>
        byte[] funTransaccion(byte[] arrMensaje)
        {
            int intPosicion = BitConverter.ToInt32(arrMensaje, 0);
            int intPedido = BitConverter.ToUInt16(arrMensaje, intPosicion);
            clsTds objRespuesta = new clsTds();
            byte[] arrActual = BitConverter.GetBytes(lngTransaccion);
            // Only begin, commit and rollback are handled; other requests, such as savepoints,
            // which SQL Server accepts, get error 50000.
            switch (intPedido)
            {
                case 5:
                    subEjecutarMaria("START TRANSACTION");
                    lngTransaccion++;
                    objRespuesta.subEnvChange(8, BitConverter.GetBytes(lngTransaccion), new byte[0]);
                    break;
                case 7:
                    subEjecutarMaria("COMMIT");
                    objRespuesta.subEnvChange(9, new byte[0], arrActual);
                    break;
                case 8:
                    subEjecutarMaria("ROLLBACK");
                    objRespuesta.subEnvChange(10, new byte[0], arrActual);
                    break;
                default:
                    objRespuesta.subError(50000, "Pedido de transacción no atendido: " + intPedido, null);
                    objRespuesta.subDone(clsTds.DONE_ERROR, 0);
                    return objRespuesta.funBytes();
            }
            objRespuesta.subDone(0, 0);
            return objRespuesta.funBytes();
        }

        void subEjecutarMaria(string strSentencia)
        {
            using (MySqlCommand objComando = new MySqlCommand(strSentencia, objMaria))
            {
                objComando.ExecuteNonQuery();
            }
        }

        #endregion

        #region Procedimientos

        /// <summary>
        /// Lee la llamada RPC (nombre y parámetros), llama al procedimiento de MariaDB y
        /// devuelve sus resultados, sus filas afectadas o su error.
        /// </summary>
        byte[] funRpc(byte[] arrMensaje)
        {
            int intPosicion = BitConverter.ToInt32(arrMensaje, 0);   // ALL_HEADERS
            int intLargoNombre = BitConverter.ToUInt16(arrMensaje, intPosicion);
            intPosicion += 2;
            string strProcedimiento = Encoding.Unicode.GetString(arrMensaje, intPosicion, intLargoNombre * 2);
            intPosicion += intLargoNombre * 2 + 2;                  // nombre y OptionFlags

            clsTds objRespuesta = new clsTds();
            try
            {
                Dictionary<string, object> dicParametros = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                while (intPosicion < arrMensaje.Length)
                {
                    int intLargo = arrMensaje[intPosicion++];
                    string strNombre = Encoding.Unicode.GetString(arrMensaje, intPosicion, intLargo * 2).TrimStart('@');
                    intPosicion += intLargo * 2;
                    // The output flag in this status byte is ignored and no return-value token is
                    // sent, so output parameters get no value back, unlike in SQL Server.
                    byte bytEstado = arrMensaje[intPosicion++];
                    // A parameter sent as DEFAULT is passed as NULL, not as the declared default
                    // that SQL Server would apply.
                    object objValor = funLeerValor(arrMensaje, ref intPosicion);
                    // 0x02: parámetro enviado como DEFAULT.
                    dicParametros[strNombre] = (bytEstado & 0x02) != 0 ? DBNull.Value : objValor;
                }
                subLlamar(strProcedimiento, dicParametros, objRespuesta);
            }
            catch (MySqlException ex)
            {
                objRespuesta.subError(ex.Number, ex.Message, strProcedimiento);
                objRespuesta.subFinProcedimiento(clsTds.DONE_ERROR, -1);
            }
            catch (NotSupportedException ex)
            {
                objRespuesta.subError(50000, ex.Message, strProcedimiento);
                objRespuesta.subFinProcedimiento(clsTds.DONE_ERROR, -1);
            }
            return objRespuesta.funBytes();
        }

        /// <summary>Valor de un parámetro: int (INTN), decimal (NUMERICN/DECIMALN), texto (NVARCHAR/VARCHAR).</summary>
        static object funLeerValor(byte[] b, ref int p)
        {
            // Only integer, bit, numeric, decimal and non-MAX character parameters are read; other
            // types that SQL Server accepts throw here and end the call with error 50000.
            byte bytTipo = b[p++];
            int intLargo;
            switch (bytTipo)
            {
                case 0x26:   // INTN
                case 0x68:   // BITN
                    p++;
                    intLargo = b[p++];
                    p += intLargo;
                    switch (intLargo)
                    {
                        case 0: return DBNull.Value;
                        case 1: return (int)b[p - 1];
                        case 2: return (int)BitConverter.ToInt16(b, p - 2);
                        case 4: return BitConverter.ToInt32(b, p - 4);
                        default: return BitConverter.ToInt64(b, p - 8);
                    }
                case 0x6C:   // NUMERICN
                case 0x6A:   // DECIMALN
                    p += 2;
                    byte bytEscala = b[p++];
                    intLargo = b[p++];
                    p += intLargo;
                    if (intLargo == 0) return DBNull.Value;
                    int q = p - intLargo;
                    return new decimal(BitConverter.ToInt32(b, q + 1), BitConverter.ToInt32(b, q + 5),
                        BitConverter.ToInt32(b, q + 9), b[q] == 0, bytEscala);
                case 0xE7:   // NVARCHAR
                case 0xA7:   // VARCHAR
                    int intMaximo = BitConverter.ToUInt16(b, p);
                    if (intMaximo == 0xFFFF) throw new NotSupportedException("Texto (MAX) no atendido por el sustituto.");
                    p += 2 + 5;
                    intLargo = BitConverter.ToUInt16(b, p);
                    p += 2;
                    if (intLargo == 0xFFFF) return DBNull.Value;
                    p += intLargo;
                    // VARCHAR is always decoded as Latin-1, whatever collation the client sent.
                    return bytTipo == 0xE7 ? Encoding.Unicode.GetString(b, p - intLargo, intLargo)
                                           : Encoding.Latin1.GetString(b, p - intLargo, intLargo);
                default:
                    throw new NotSupportedException("Tipo de parámetro TDS no atendido: 0x" + bytTipo.ToString("X2"));
            }
        }

        void subLlamar(string strProcedimiento, Dictionary<string, object> dicParametros, clsTds objRespuesta)
        {
            // Parámetros declarados del procedimiento, en orden.
            List<string> lstDeclarados = new List<string>();
            int intExiste;
            using (MySqlCommand objConsulta = new MySqlCommand(
                "SELECT COUNT(*) FROM information_schema.ROUTINES WHERE ROUTINE_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' AND ROUTINE_NAME = @nombre", objMaria))
            {
                objConsulta.Parameters.AddWithValue("@nombre", strProcedimiento);
                intExiste = Convert.ToInt32(objConsulta.ExecuteScalar());
            }
            if (intExiste == 0)
            {
                objRespuesta.subError(2812, "Could not find stored procedure '" + strProcedimiento + "'.", strProcedimiento);
                objRespuesta.subFinProcedimiento(clsTds.DONE_ERROR, -1);
                return;
            }
            using (MySqlCommand objConsulta = new MySqlCommand(
                "SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND ROUTINE_TYPE = 'PROCEDURE' AND SPECIFIC_NAME = @nombre AND ORDINAL_POSITION > 0 ORDER BY ORDINAL_POSITION", objMaria))
            {
                objConsulta.Parameters.AddWithValue("@nombre", strProcedimiento);
                using (MySqlDataReader objLector = objConsulta.ExecuteReader())
                {
                    while (objLector.Read()) lstDeclarados.Add(objLector.GetString(0));
                }
            }
            foreach (string strEnviado in dicParametros.Keys)
            {
                if (!lstDeclarados.Exists(d => string.Equals(d, strEnviado, StringComparison.OrdinalIgnoreCase)))
                {
                    objRespuesta.subError(8145, "@" + strEnviado + " is not a parameter for procedure " + strProcedimiento + ".", strProcedimiento);
                    objRespuesta.subFinProcedimiento(clsTds.DONE_ERROR, -1);
                    return;
                }
            }

            StringBuilder sbLlamada = new StringBuilder("CALL `" + strProcedimiento.Replace("`", "``") + "`(");
            MySqlCommand objComando = new MySqlCommand();
            for (int i = 0; i < lstDeclarados.Count; i++)
            {
                object objValor;
                // A declared parameter that was not sent becomes NULL, whereas SQL Server raises
                // error 201 for a missing parameter that has no default.
                if (!dicParametros.TryGetValue(lstDeclarados[i], out objValor)) objValor = DBNull.Value;
                sbLlamada.Append(i == 0 ? "@p" : ", @p").Append(i);
                objComando.Parameters.AddWithValue("@p" + i, objValor);
            }
            objComando.CommandText = sbLlamada.Append(")").ToString();
            objComando.Connection = objMaria;

            long lngAfectadas;
            using (objComando)
            using (MySqlDataReader objLector = objComando.ExecuteReader())
            {
                do
                {
                    if (objLector.FieldCount == 0) continue;
                    int intColumnas = objLector.FieldCount;
                    string[] arrNombres = new string[intColumnas];
                    Type[] arrTipos = new Type[intColumnas];
                    int[] arrEscalas = new int[intColumnas];
                    var lstEsquema = objLector.GetColumnSchema();
                    for (int i = 0; i < intColumnas; i++)
                    {
                        arrNombres[i] = objLector.GetName(i);
                        arrTipos[i] = objLector.GetFieldType(i);
                        arrEscalas[i] = lstEsquema[i].NumericScale ?? 0;
                    }
                    objRespuesta.subColumnas(arrNombres, arrTipos, arrEscalas);
                    long lngFilas = 0;
                    object[] arrValores = new object[intColumnas];
                    while (objLector.Read())
                    {
                        objLector.GetValues(arrValores);
                        objRespuesta.subFila(arrValores, arrTipos, arrEscalas);
                        lngFilas++;
                    }
                    objRespuesta.subFinSelect(lngFilas);
                } while (objLector.NextResult());
                lngAfectadas = objLector.RecordsAffected;
            }
            objRespuesta.subFinProcedimiento(0, lngAfectadas);
        }

        #endregion
    }
}
