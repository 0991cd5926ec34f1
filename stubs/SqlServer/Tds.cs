/*
 * Builds the token stream of a server reply in memory: each method appends tokens through one
 * BinaryWriter, and funBytes returns everything written so far, which the session then splits into
 * packets.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

/************************************************************
 * Stand-in for SQL Server (not the real server): the part of the
 * TDS protocol that System.Data.SqlClient uses, written from the
 * protocol's rules. clsTds writes the tokens of a server reply.
 ************************************************************/
namespace SqlServerSustituto
{
    public class clsTds
    {
        #region Constantes

        public const byte PAQ_RESPUESTA = 0x04;
        public const byte PAQ_RPC = 0x03;
        public const byte PAQ_ATENCION = 0x06;
        public const byte PAQ_TRANSACCION = 0x0E;
        public const byte PAQ_LOGIN7 = 0x10;
        public const byte PAQ_PRELOGIN = 0x12;

        const byte TOK_COLMETADATA = 0x81;
        const byte TOK_ROW = 0xD1;
        const byte TOK_ERROR = 0xAA;
        const byte TOK_LOGINACK = 0xAD;
        const byte TOK_ENVCHANGE = 0xE3;
        const byte TOK_RETURNSTATUS = 0x79;
        const byte TOK_DONE = 0xFD;
        const byte TOK_DONEPROC = 0xFE;
        const byte TOK_DONEINPROC = 0xFF;

        public const ushort DONE_ERROR = 0x0002;
        public const ushort DONE_COUNT = 0x0010;
        public const ushort DONE_ATTN = 0x0020;
        const ushort CMD_SELECT = 0xC1;
        const ushort CMD_EXECUTE = 0xE0;

        const byte TIPO_INTN = 0x26;
        const byte TIPO_NUMERICN = 0x6C;
        const byte TIPO_FLTN = 0x6D;
        const byte TIPO_NVARCHAR = 0xE7;

        /// <summary>Intercalación de estilo SQL (Latin1_General, sort id 0x34).</summary>
        static readonly byte[] arrIntercalacion = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        #endregion

        readonly MemoryStream objBuffer = new MemoryStream();
        readonly BinaryWriter objEscritor;

        public clsTds()
        {
            objEscritor = new BinaryWriter(objBuffer, Encoding.Unicode);
        }

        public byte[] funBytes()
        {
            objEscritor.Flush();
            return objBuffer.ToArray();
        }

        #region Tokens de sesion

        /// <summary>Respuesta a PRELOGIN: versión, sin cifrado, sin MARS.</summary>
        public static byte[] funPrelogin()
        {
            // Encryption is always reported as not supported, so clients that require encryption
            // cannot connect, unlike SQL Server, which can negotiate TLS.
            byte[] arrDatos = {
                0x00, 0x00, 26, 0x00, 6,   // VERSION
                0x01, 0x00, 32, 0x00, 1,   // ENCRYPTION
                0x02, 0x00, 33, 0x00, 1,   // INSTOPT
                0x03, 0x00, 34, 0x00, 0,   // THREADID
                0x04, 0x00, 34, 0x00, 1,   // MARS
                0xFF,
                0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00,
                0x02,                      // ENCRYPT_NOT_SUP
                0x00,
                0x00 };
            return arrDatos;
        }

        public void subLoginAck(int intTamanoPaquete)
        {
            // Intercalación de la sesión (ENVCHANGE 7) y tamaño de paquete (ENVCHANGE 4).
            subEnvChange(7, arrIntercalacion, new byte[0]);
            byte[] arrTamano = Encoding.Unicode.GetBytes(intTamanoPaquete.ToString(CultureInfo.InvariantCulture));
            objEscritor.Write(TOK_ENVCHANGE);
            objEscritor.Write((ushort)(3 + 2 * arrTamano.Length));
            objEscritor.Write((byte)4);
            for (int i = 0; i < 2; i++)
            {
                objEscritor.Write((byte)(arrTamano.Length / 2));
                objEscritor.Write(arrTamano);
            }

            byte[] arrNombre = Encoding.Unicode.GetBytes("SqlServerSustituto");
            objEscritor.Write(TOK_LOGINACK);
            objEscritor.Write((ushort)(1 + 4 + 1 + arrNombre.Length + 4));
            objEscritor.Write((byte)0x01);
            objEscritor.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            objEscritor.Write((byte)(arrNombre.Length / 2));
            objEscritor.Write(arrNombre);
            objEscritor.Write(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
            subDone(TOK_DONE, 0, 0, 0);
        }

        /// <summary>ENVCHANGE con valores binarios (intercalación, transacciones).</summary>
        public void subEnvChange(byte bytTipo, byte[] arrNuevo, byte[] arrViejo)
        {
            objEscritor.Write(TOK_ENVCHANGE);
            objEscritor.Write((ushort)(3 + arrNuevo.Length + arrViejo.Length));
            objEscritor.Write(bytTipo);
            objEscritor.Write((byte)arrNuevo.Length);
            objEscritor.Write(arrNuevo);
            objEscritor.Write((byte)arrViejo.Length);
            objEscritor.Write(arrViejo);
        }

        public void subDone(ushort intEstado, long lngFilas)
        {
            subDone(TOK_DONE, intEstado, 0, lngFilas);
        }

        void subDone(byte bytToken, ushort intEstado, ushort intComando, long lngFilas)
        {
            objEscritor.Write(bytToken);
            objEscritor.Write(intEstado);
            objEscritor.Write(intComando);
            objEscritor.Write(lngFilas);
        }

        /// <summary>
        /// State, severity and line are fixed at 1, 16 and 0 for every error, whereas SQL Server
        /// reports the values of the actual error.
        /// </summary>
        public void subError(int intNumero, string strMensaje, string strProcedimiento)
        {
            byte[] arrMensaje = Encoding.Unicode.GetBytes(strMensaje);
            byte[] arrServidor = Encoding.Unicode.GetBytes("SqlServerSustituto");
            byte[] arrProc = Encoding.Unicode.GetBytes(strProcedimiento ?? "");
            objEscritor.Write(TOK_ERROR);
            objEscritor.Write((ushort)(4 + 1 + 1 + 2 + arrMensaje.Length + 1 + arrServidor.Length + 1 + arrProc.Length + 4));
            objEscritor.Write(intNumero);
            objEscritor.Write((byte)1);     // estado
            objEscritor.Write((byte)16);    // severidad: error del usuario
            objEscritor.Write((ushort)(arrMensaje.Length / 2));
            objEscritor.Write(arrMensaje);
            objEscritor.Write((byte)(arrServidor.Length / 2));
            objEscritor.Write(arrServidor);
            objEscritor.Write((byte)(arrProc.Length / 2));
            objEscritor.Write(arrProc);
            objEscritor.Write(0);           // línea
        }

        #endregion

        #region Resultados de procedimiento

        /// <summary>Cabecera de un conjunto de resultados; cada columna según su tipo de .NET.</summary>
        public void subColumnas(string[] arrNombres, Type[] arrTipos, int[] arrEscalas)
        {
            objEscritor.Write(TOK_COLMETADATA);
            objEscritor.Write((ushort)arrNombres.Length);
            for (int i = 0; i < arrNombres.Length; i++)
            {
                objEscritor.Write(0);               // UserType
                objEscritor.Write((ushort)0x0001);  // admite NULL
                // Every column is declared nullable and typed from its .NET type alone: integers
                // become INTN, decimals NUMERICN with precision 38, floats FLTN, and everything
                // else NVARCHAR of 8000 bytes. Clients therefore see other metadata than SQL
                // Server gives for the real column types.
                switch (funTipo(arrTipos[i]))
                {
                    case TIPO_INTN:
                        objEscritor.Write(TIPO_INTN);
                        objEscritor.Write((byte)funLargoEntero(arrTipos[i]));
                        break;
                    case TIPO_NUMERICN:
                        objEscritor.Write(TIPO_NUMERICN);
                        objEscritor.Write((byte)17);
                        objEscritor.Write((byte)38);
                        objEscritor.Write((byte)arrEscalas[i]);
                        break;
                    case TIPO_FLTN:
                        objEscritor.Write(TIPO_FLTN);
                        objEscritor.Write((byte)8);
                        break;
                    default:
                        objEscritor.Write(TIPO_NVARCHAR);
                        objEscritor.Write((ushort)8000);
                        objEscritor.Write(arrIntercalacion);
                        break;
                }
                byte[] arrNombre = Encoding.Unicode.GetBytes(arrNombres[i]);
                objEscritor.Write((byte)(arrNombre.Length / 2));
                objEscritor.Write(arrNombre);
            }
        }

        public void subFila(object[] arrValores, Type[] arrTipos, int[] arrEscalas)
        {
            objEscritor.Write(TOK_ROW);
            for (int i = 0; i < arrValores.Length; i++)
            {
                object objValor = arrValores[i];
                bool blnNulo = objValor == null || objValor is DBNull;
                switch (funTipo(arrTipos[i]))
                {
                    case TIPO_INTN:
                        int intLargo = funLargoEntero(arrTipos[i]);
                        objEscritor.Write((byte)(blnNulo ? 0 : intLargo));
                        if (blnNulo) break;
                        if (intLargo == 4) objEscritor.Write(Convert.ToInt32(objValor));
                        else objEscritor.Write(Convert.ToInt64(objValor));
                        break;
                    case TIPO_NUMERICN:
                        objEscritor.Write((byte)(blnNulo ? 0 : 17));
                        if (blnNulo) break;
                        decimal decValor = Convert.ToDecimal(objValor);
                        decimal decEntero = decimal.Truncate(Math.Abs(decValor) * funPotencia(arrEscalas[i]));
                        int[] arrPartes = decimal.GetBits(decEntero);
                        objEscritor.Write((byte)(decValor < 0 ? 0 : 1));
                        objEscritor.Write(arrPartes[0]);
                        objEscritor.Write(arrPartes[1]);
                        objEscritor.Write(arrPartes[2]);
                        objEscritor.Write(0);
                        break;
                    case TIPO_FLTN:
                        objEscritor.Write((byte)(blnNulo ? 0 : 8));
                        if (!blnNulo) objEscritor.Write(Convert.ToDouble(objValor));
                        break;
                    default:
                        if (blnNulo)
                        {
                            objEscritor.Write((ushort)0xFFFF);
                            break;
                        }
                        byte[] arrTexto = Encoding.Unicode.GetBytes(Convert.ToString(objValor, CultureInfo.InvariantCulture));
                        objEscritor.Write((ushort)arrTexto.Length);
                        objEscritor.Write(arrTexto);
                        break;
                }
            }
        }

        /// <summary>Fin de un conjunto de resultados (SELECT, con su número de filas).</summary>
        public void subFinSelect(long lngFilas)
        {
            subDone(TOK_DONEINPROC, 0x0001 | DONE_COUNT, CMD_SELECT, lngFilas);
        }

        /// <summary>Fin del procedimiento; las filas afectadas van con la marca de cuenta.</summary>
        public void subFinProcedimiento(ushort intEstado, long lngAfectadas)
        {
            objEscritor.Write(TOK_RETURNSTATUS);
            // The return status is only 0 or -6, never the value the procedure returns, which SQL
            // Server sends.
            objEscritor.Write(intEstado == DONE_ERROR ? -6 : 0);
            if (lngAfectadas >= 0)
                subDone(TOK_DONEPROC, (ushort)(intEstado | DONE_COUNT), CMD_EXECUTE, lngAfectadas);
            else
                subDone(TOK_DONEPROC, intEstado, CMD_EXECUTE, 0);
        }

        static byte funTipo(Type objTipo)
        {
            if (funLargoEntero(objTipo) > 0) return TIPO_INTN;
            if (objTipo == typeof(decimal)) return TIPO_NUMERICN;
            if (objTipo == typeof(double) || objTipo == typeof(float)) return TIPO_FLTN;
            return TIPO_NVARCHAR;
        }

        static int funLargoEntero(Type objTipo)
        {
            if (objTipo == typeof(int) || objTipo == typeof(short) || objTipo == typeof(ushort)
                || objTipo == typeof(byte) || objTipo == typeof(sbyte)) return 4;
            if (objTipo == typeof(long) || objTipo == typeof(uint) || objTipo == typeof(ulong)) return 8;
            return 0;
        }

        static decimal funPotencia(int intEscala)
        {
            decimal decPotencia = 1;
            for (int i = 0; i < intEscala; i++) decPotencia *= 10;
            return decPotencia;
        }

        #endregion
    }
}
