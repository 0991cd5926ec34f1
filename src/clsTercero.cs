/*
 * Maps tercero rows to objects and sends every database call through one stored procedure, strSP,
 * with the text in @varSentencia choosing what that procedure does. The instance methods
 * funInsert, funUpdate, funInsertCuenta, funUpdateCuenta and funExisteIdentificacion read the
 * object's own properties into parameters. Each takes an optional SqlTransaction: with null the
 * call goes to the Constantes.BDD_PUNTO_VENTA connection, and otherwise it runs on that
 * transaction. The static lookups read rows through SqlData.Reader and build a new clsTercero per
 * row with one of four funMake* mappers, and each mapper fills a different subset of properties.
 * The report queries return a DataTable from SqlData.GetData instead.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Datos;
using System.Data;

namespace TerceroLogica
{
    /// <summary>
    /// Holds one tercero row. Properties no constructor or mapper sets keep their defaults (0 for
    /// numbers, null for strings), and which ones are filled depends on the method that built the
    /// object.
    /// </summary>
    public class clsTercero
    {
        #region Atribbutes
        private const String strSP = "prc_ptv_mantenimiento_tercero";
        /// <summary>
        /// Key of the tercero. It is 0 on a new object and on what funSelectByID or funSelectByIDR
        /// return when no row matches. funInsert does not write the new id back here.
        /// </summary>
        public int TER_ID { get; set; }
        public int TER_EMP_ID { get; set; }
        /// <summary>
        /// Sent only by funInsert. No mapper reads it back, so a loaded object always has it null.
        /// </summary>
        public string TER_TIPO_GENERO { get; set; }
        public string TER_IDENTIFICACION { get; set; }
        public string TER_NOMBRE { get; set; }
        public string TER_TELEFONO { get; set; }
        public string TER_CELULAR { get; set; }
        public string TER_CORREO { get; set; }
        /// <summary>
        /// Sent by funInsert and funUpdate but filled only by funMakeDatosBasicos. Objects built by
        /// funMakeDatosCompletos leave it null.
        /// </summary>
        public string TER_APELLIDO { get; set; }
        public string TER_RAZONSOCIAL { get; set; }
        /// <summary>
        /// Like TER_TIPO_GENERO, it is written only by funInsert and never read back by a mapper.
        /// </summary>
        public string TER_TIPO_ESTADO_CIVIL { get; set; }
        public string TER_TIPO_CLIENTE { get; set; }
        public string TER_TIPO_IDENTIFICACION { get; set; }
        /// <summary>
        /// Stored as an int flag. funMakeDatosBasicos converts it with no DBNull check, and
        /// funMakeDatosCompletos does not read it at all.
        /// </summary>
        public int TER_CONTRIBUYENTE_ESPECIAL { get; set; }
        public decimal TER_CUPO_CREDITO { get; set; }
        public int TER_ESTADO_CREDITO { get; set; }
        public int TER_DIAS_CREDITO { get; set; }
        public string TER_TIPO_PAGO { get; set; }
        public int TER_ESTADO { get; set; }
        /// <summary>
        /// Sent by funInsert, funInsertCuenta and funUpdateCuenta. funUpdate sends only
        /// TER_USUARIO_MODIFICA instead.
        /// </summary>
        public string TER_USUARIO_CREA { get; set; }
        public string TER_USUARIO_MODIFICA { get; set; }
        /// <summary>
        /// Filled only by funMakeCuentaContable, and no write sends it.
        /// </summary>
        public string PLC_DESCRIPCION { get; set; }
        /// <summary>
        /// Sent by funInsert and both cuenta methods. funMakeDatosCompletos turns a null into 0,
        /// while funMakeCuentaContable converts it with no DBNull check.
        /// </summary>
        public int PLC_ID { get; set; }
        /// <summary>
        /// Read only by funMakeDatosCompletos. None of the write methods send it.
        /// </summary>
        public string DIE_DIRECCION { get; set; }
        public int TER_PADRE_ID { get; set; }
        public string TER_TIEMPO_ENTREGA { get; set; }
        /// <summary>
        /// Sent by funInsert and the two cuenta methods, and filled only by funMakeDatosBasicos.
        /// The static lookups take the tipo as a separate argument rather than from this property.
        /// </summary>
        public string TIT_TIPO_TERCERO { get; set; }
        #endregion Atribbutes

        #region EntityOperations
        /// <summary>
        /// Constructor
        /// </summary>
        public clsTercero()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public clsTercero(int TER_EMP_ID, int TER_ID, string TER_IDENTIFICACION, string TER_TIPO_IDENTIFICACION, String TER_NOMBRES,
                                String TER_TELEFONOS, String TER_CELULAR, String TER_CORREO)
        {
            // The parameters share the property names, so the this. prefix is what makes each line
            // write the property and not the parameter. TER_NOMBRES and TER_TELEFONOS land in
            // TER_NOMBRE and TER_TELEFONO, and every other property keeps its default.
            this.TER_EMP_ID = TER_EMP_ID;
            this.TER_ID = TER_ID;
            this.TER_IDENTIFICACION = TER_IDENTIFICACION;
            this.TER_TIPO_IDENTIFICACION = TER_TIPO_IDENTIFICACION;
            this.TER_NOMBRE = TER_NOMBRES;
            this.TER_TELEFONO = TER_TELEFONOS;
            this.TER_CELULAR = TER_CELULAR;
            this.TER_CORREO = TER_CORREO;
        }

        /// <summary>
        /// Inserta un registro
        /// </summary>
        /// <param name="tran">Transaccin que mantiene la coneccion abierta</param>  
        /// <returns>Devuelve el id del registro insertado</returns>
        public int funInsert(SqlTransaction tran)
        {
            Int32 intRetorno = 0;
            int intContador;
            SqlParameter[] parSqlParametros = new SqlParameter[25]; 
            // intContador starts at -1 and is incremented before each assignment, so the first
            // parameter lands in slot 0. Here 25 parameters run from index 0 to 24 and exactly
            // fill the array. Adding a parameter therefore needs the array size raised too, or the
            // extra assignment throws IndexOutOfRangeException.
            intContador = -1;
            intContador++;
            // INSERT is the sentencia value the procedure receives for this call. Every other
            // parameter comes straight from the object's properties as they are at call time.
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "INSERT");            
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", this.TER_EMP_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoGenero", this.TER_TIPO_GENERO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varNombre", this.TER_NOMBRE);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varApellido", this.TER_APELLIDO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varRazonSocial", this.TER_RAZONSOCIAL);

            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varEstadoCivil", this.TER_TIPO_ESTADO_CIVIL);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoCliente", this.TER_TIPO_CLIENTE);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoIdentificacion", this.TER_TIPO_IDENTIFICACION);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varIdentificacion", this.TER_IDENTIFICACION);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varCelular", this.TER_CELULAR);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTelefono", this.TER_TELEFONO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varCorreo", this.TER_CORREO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intContribuyenteEspecial", this.TER_CONTRIBUYENTE_ESPECIAL);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intEstado", this.TER_ESTADO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varUsuarioCrea", this.TER_USUARIO_CREA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varUsuarioModifica", this.TER_USUARIO_MODIFICA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTiempoEntrega", this.TER_TIEMPO_ENTREGA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdPlanCuenta", this.PLC_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@decCupoCredito", this.TER_CUPO_CREDITO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intEstadoCredito", this.TER_ESTADO_CREDITO);  
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoPago", this.TER_TIPO_PAGO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intDiasCredito", this.TER_DIAS_CREDITO);
            intContador++;
            // TER_PADRE_ID defaults to 0 when the caller never sets it, and that 0 is sent as
            // given.
            parSqlParametros[intContador] = new SqlParameter("@IntIdPadre", this.TER_PADRE_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", this.TIT_TIPO_TERCERO);
            // Passing the caller's transaction runs this insert inside it, alongside whatever else
            // the caller does on that transaction. Passing null uses the named connection instead.
            if (tran == null)
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros));
            }
            else
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(tran, strSP, parSqlParametros));
            }
            // The value is returned but not stored in TER_ID. A caller that goes on to
            // funInsertCuenta must copy it into TER_ID first, because that method sends
            // this.TER_ID.
            return intRetorno;
        }//Insert
        public int funUpdate(SqlTransaction tran)
        {
            Int32 intRetorno = 0;
            int intContador;
            SqlParameter[] parSqlParametros = new SqlParameter[23];//Arreglo con todots los parametros a utilizar
            intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "UPDATE");
            intContador++;
            // TER_ID is the only key sent, so it must hold the id of the row being changed, for
            // example as loaded by funSelectByID.
            parSqlParametros[intContador] = new SqlParameter("@intIdTercero", this.TER_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", this.TER_EMP_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varNombre", this.TER_NOMBRE);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varApellido", this.TER_APELLIDO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varRazonSocial", this.TER_RAZONSOCIAL);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTelefono", this.TER_TELEFONO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varCelular", this.TER_CELULAR);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varCorreo", this.TER_CORREO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varIdentificacion", this.TER_IDENTIFICACION);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoIdentificacion", this.TER_TIPO_IDENTIFICACION);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoCliente", this.TER_TIPO_CLIENTE); 
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varUsuarioModifica", this.TER_USUARIO_MODIFICA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intContribuyenteEspecial", this.TER_CONTRIBUYENTE_ESPECIAL);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intEstadoCredito", this.TER_ESTADO_CREDITO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@decCupoCredito", this.TER_CUPO_CREDITO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intDiasCredito", this.TER_DIAS_CREDITO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoPago", this.TER_TIPO_PAGO);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTiempoEntrega", this.TER_TIEMPO_ENTREGA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intEstado", this.TER_ESTADO);
            if (tran == null)
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.NonQuery(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros));
            }
            else
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.NonQuery(tran, strSP, parSqlParametros));
            }
            return intRetorno;

        }//Update

        /// <summary>
        /// Looks up terceros by identification within one company and maps each row with
        /// funMakeDatosBasicos. The result set must carry every column that mapper reads, including
        /// TER_CONTRIBUYENTE_ESPECIAL and TIT_TIPO_TERCERO.
        /// </summary>
        public static List<clsTercero> funSelectIdentificacion(string strIdentificacion, int intEmpId)
        {
            List<clsTercero> vclsObjetos = new List<clsTercero>();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[3]; //Arreglo con todots los parametros a utilizar
            int intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_IDENTIFICACION");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varIdentificacion", strIdentificacion);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", intEmpId);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                while (sdrReader.Read())
                {
                    //lleno los datos
                    vclsObjetos.Add(funMakeDatosBasicos(sdrReader));
                }
            }
            // When no row is read the list is empty, never null.
            return vclsObjetos;
        }//funSelectIdentificacion

        /// <summary>
        /// Sends INSERT CUENTA with TER_EMP_ID, TER_ID, PLC_ID, TER_USUARIO_CREA and
        /// TIT_TIPO_TERCERO, and reads no other property. It returns the Scalar result converted to
        /// int, or 0 when the scalar is null.
        /// </summary>
        public int funInsertCuenta(SqlTransaction tran)
        {
            Int32 intRetorno = 0;
            int intContador;
            SqlParameter[] parSqlParametros = new SqlParameter[6]; //Arreglo con todots los parametros a utilizar
            intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "INSERT CUENTA");      
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", this.TER_EMP_ID);
            intContador++;
            // TER_ID is not set by funInsert. After an insert the caller must assign the returned
            // id here, or the default 0 is sent.
            parSqlParametros[intContador] = new SqlParameter("@intIdTercero", this.TER_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdPlanCuenta", this.PLC_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varUsuarioCrea", this.TER_USUARIO_CREA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", this.TIT_TIPO_TERCERO);
            if (tran == null)
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros));
            }
            else
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(tran, strSP, parSqlParametros));
            }
            return intRetorno;
        }//funInsertCuenta
        public int funUpdateCuenta(SqlTransaction tran)
        {
            Int32 intRetorno = 0;
            int intContador;
            SqlParameter[] parSqlParametros = new SqlParameter[6]; //Arreglo con todots los parametros a utilizar
            intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "UPDATE CUENTA");            
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", this.TER_EMP_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdTercero", this.TER_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdPlanCuenta", this.PLC_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varUsuarioCrea", this.TER_USUARIO_CREA);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", this.TIT_TIPO_TERCERO);
            if (tran == null)
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros));
            }
            else
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(tran, strSP, parSqlParametros));
            }
            return intRetorno;
        }//funUpdateCuenta

        /// <summary>
        /// Selecciona un coleccin de entidades similares al valor recibidos por parmetros
        /// </summary>
        /// <param name="Valor">IDENTIFICADOR similar a buscar</param>
        /// <returns>Lista de entidades coincidentes</returns>
        public static List<clsTercero> funSelectLikeIdentificacion(string Valor, string tipo)
        {
            // Unlike funSelectIdentificacion, no company id is sent and rows go through
            // funMakeDatosCompletos. Results carry address, credit and PLC_ID values but leave
            // TER_APELLIDO and TIT_TIPO_TERCERO unset.
            List<clsTercero> vclsObjetos = new List<clsTercero>();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[3]; //Arreglo con todots los parametros a utilizar
            int intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_LIKE_IDENTIFICACION");
            intContador++;
            // Valor is passed exactly as given, and no wildcard is added here.
            parSqlParametros[intContador] = new SqlParameter("@varValor", Valor);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", tipo);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                while (sdrReader.Read())
                {
                    //lleno los datos
                    clsTercero objTercero = funMakeDatosCompletos(sdrReader);
                    //Lleno el arrray
                    vclsObjetos.Add(objTercero);
                }
            }
            return vclsObjetos;
        }//funSelectLikeIdentificacion

        public static List<clsTercero> funSelectFiltro(string Valor)
        {
            List<clsTercero> vclsObjetos = new List<clsTercero>();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[2]; //Arreglo con todots los parametros a utilizar
            int intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_FILTRO");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varRazonSocial", Valor);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                while (sdrReader.Read())
                {
                    //lleno los datos
                    clsTercero objTercero = funMakeFiltro(sdrReader);
                    //Lleno el arrray
                    vclsObjetos.Add(objTercero);
                }
            }
            return vclsObjetos;
        }//funSelectFiltro

        

        /// <summary>
        /// Selecciona un coleccin de entidades similares al valor recibidos por parmetros
        /// </summary>
        /// <param name="Valor">NOMBRES similar a buscar</param>
        /// <returns>Lista de entidades coincidentes</returns>
        public static List<clsTercero> funSelectLikeNombres(string Valor, string tipo)
        {
            // Has the same shape as funSelectLikeIdentificacion apart from the SELECT_LIKE_NOMBRES
            // sentencia, so both return identically mapped objects.
            List<clsTercero> vclsObjetos = new List<clsTercero>();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[3]; //Arreglo con todots los parametros a utilizar
            int intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_LIKE_NOMBRES");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varValor", Valor);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", tipo);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                while (sdrReader.Read())
                {
                    //lleno los datos
                    clsTercero objTercero = funMakeDatosCompletos(sdrReader);
                    //Lleno el arrray
                    vclsObjetos.Add(objTercero);
                }
            }
            return vclsObjetos;
        }//funSelectLikeNombres


        /// <summary>
        /// Selecciona un coleccin de entidades similares al valor recibidos por parmetros
        /// </summary>
        /// <param name="Valor">Razon social similar a buscar</param>
        /// <returns>Lista de entidades coincidentes</returns>
        public static List<clsTercero> funSelectLikeRazon(string Valor, string tipo)
        {
            // Also matches the other like-searches except for the SELECT_LIKE_RAZON sentencia.
            List<clsTercero> vclsObjetos = new List<clsTercero>();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[3]; //Arreglo con todots los parametros a utilizar
            int intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_LIKE_RAZON");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varValor", Valor);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", tipo);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                while (sdrReader.Read())
                {
                    //lleno los datos
                    clsTercero objTercero = funMakeDatosCompletos(sdrReader);
                    //Lleno el arrray
                    vclsObjetos.Add(objTercero);
                }
            }
            return vclsObjetos;
        }//funSelectLikeRazon

        /// <summary>
        /// Reads at most one row, so if the procedure returns several only the first is mapped.
        /// When none matches, the empty object created first is returned, not null. Callers detect
        /// a miss by TER_ID being 0.
        /// </summary>
        public static clsTercero funSelectByID(int intID, int intEmpId, string tipo)
        {
            clsTercero objTercero = new clsTercero();
            SqlParameter[] parSqlParametros = new SqlParameter[4]; //Arreglo con todots los parametros a utilizar
            int intContador;
            intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_BY_ID");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intID", intID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", intEmpId);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", tipo);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                if (sdrReader.Read())
                {
                    //lleno los datos
                    objTercero = funMakeDatosCompletos(sdrReader);
                }
            }
            return objTercero;
        }//funSelectByID

        /// <summary>
        /// Behaves like funSelectByID, first-row only and an empty object on a miss, but sends the
        /// SELECT_BY_ID_R sentencia.
        /// </summary>
        public static clsTercero funSelectByIDR(int intID, int intEmpId, string tipo)
        {
            clsTercero objTercero = new clsTercero();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[4]; //Arreglo con todots los parametros a utilizar
            int intContador;
            intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_BY_ID_R");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intID", intID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", intEmpId);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", tipo);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                if (sdrReader.Read())
                {
                    //lleno los datos
                    objTercero = funMakeDatosCompletos(sdrReader);
                }
            }
            return objTercero;
        }//funSelectByIDR
        
        public static clsTercero funSelectCuentaContable(int intID, int intEmpId, string tipo)
        {            
            clsTercero objTercero = new clsTercero();
            //Array de parametros
            SqlParameter[] parSqlParametros = new SqlParameter[4]; //Arreglo con todots los parametros a utilizar
            int intContador;
            intContador = -1;
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_CUENTA_CONTABLE");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdTercero", intID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", intEmpId);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", tipo);
            //Ejecuto el procedimiento
            using (SqlDataReader sdrReader = SqlData.Reader(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros))
            {
                //Leo los registros
                if (sdrReader.Read())
                {
                    //lleno los datos
                    objTercero = funMakeCuentaContable(sdrReader);
                }
            }
            return objTercero;
        }//funSelectCuentaContable

        /// <summary>
        /// Returns the SELECT_REPORTE_TERCERO result as a DataTable, and all five filter strings go
        /// to the procedure unchanged. The columns are whatever the procedure returns.
        /// </summary>
        public static DataTable funDatosTercero(String strTipoTercero, string strTipoCliente, string strTipoIdentificacion, string strFiltro, string strValor)
        {
            DataTable dtbDatos = new DataTable();

            // The catch only rethrows with throw;, which keeps the original stack trace, so errors
            // from GetData reach the caller exactly as raised. The initial empty table is never
            // returned on failure.
            try
            {
                SqlParameter[] parSqlParametros = new SqlParameter[6];
                int intContador;
                intContador = -1;
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_REPORTE_TERCERO");
                
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varTipoTercero", strTipoTercero);
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varTipoCliente", strTipoCliente);  
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varTipoIdentificacion", strTipoIdentificacion);  
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varFiltro", strFiltro);  
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varValor", strValor);  
                // GetData takes the procedure name first and the connection name second, the
                // reverse of the argument order used for Scalar, NonQuery and Reader.
                dtbDatos = SqlData.GetData(strSP, Constantes.BDD_PUNTO_VENTA, parSqlParametros);
            }
            catch (Exception)
            {
                throw;
            }

            return dtbDatos;
        }//funDatosTercero

        /// <summary>
        /// Llena una entidad con los datos recibidos por parmetros, Usuario y Cliente
        /// </summary>
        /// <param name="sdrReader">SqlDataReader con valores correspondientes al cliente y al usuario</param>
        /// <returns>Entidad Cliente</returns>
        public static clsTercero funMakeDatosBasicos(SqlDataReader sdrReader)
        {
            // Maps the reader's current row only, so the caller must already have called Read()
            // and got true. Every column named here must be in the result set, because the
            // reader's indexer throws IndexOutOfRangeException for an unknown column name.
            clsTercero objTercero = new clsTercero();
            //Datos del usuario
            try
            {
                // TER_EMP_ID and TER_ID are converted without a DBNull check, so a null in either
                // throws InvalidCastException.
                objTercero.TER_EMP_ID = Convert.ToInt32(sdrReader["TER_EMP_ID"]);
                objTercero.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
                // Nullable text columns become empty strings rather than null. An object from this
                // mapper therefore holds "" in these properties, while unset ones stay null.
                objTercero.TER_IDENTIFICACION = sdrReader["TER_IDENTIFICACION"] != DBNull.Value ? Convert.ToString(sdrReader["TER_IDENTIFICACION"]) : "";
                objTercero.TER_TIPO_IDENTIFICACION = sdrReader["TER_TIPO_IDENTIFICACION"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TIPO_IDENTIFICACION"]) : "";
                objTercero.TER_NOMBRE = sdrReader["TER_NOMBRE"] != DBNull.Value ? Convert.ToString(sdrReader["TER_NOMBRE"]) : "";
                objTercero.TER_APELLIDO = sdrReader["TER_APELLIDO"] != DBNull.Value ? Convert.ToString(sdrReader["TER_APELLIDO"]) : "";
                objTercero.TER_RAZONSOCIAL = sdrReader["TER_RAZONSOCIAL"] != DBNull.Value ? Convert.ToString(sdrReader["TER_RAZONSOCIAL"]) : "";
                objTercero.TER_TELEFONO = sdrReader["TER_TELEFONO"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TELEFONO"]) : "";
                objTercero.TER_CELULAR = sdrReader["TER_CELULAR"] != DBNull.Value ? Convert.ToString(sdrReader["TER_CELULAR"]) : "";
                objTercero.TER_CORREO = sdrReader["TER_CORREO"] != DBNull.Value ? Convert.ToString(sdrReader["TER_CORREO"]) : "";
                // There is no DBNull check here: a null value throws to the caller.
                objTercero.TER_CONTRIBUYENTE_ESPECIAL = Convert.ToInt32(sdrReader["TER_CONTRIBUYENTE_ESPECIAL"]);
                objTercero.TER_TIPO_CLIENTE = sdrReader["TER_TIPO_CLIENTE"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TIPO_CLIENTE"]) : "";                
                // A null TER_ESTADO gives 0 and a stored 1 gives 1, so 0 covers both a stored zero
                // and a missing value.
                objTercero.TER_ESTADO = sdrReader["TER_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TER_ESTADO"]) : 0;                
                objTercero.TER_TIEMPO_ENTREGA = sdrReader["TER_TIEMPO_ENTREGA"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TIEMPO_ENTREGA"]) : "";
                objTercero.TIT_TIPO_TERCERO = sdrReader["TIT_TIPO_TERCERO"] != DBNull.Value ? Convert.ToString(sdrReader["TIT_TIPO_TERCERO"]) : "";
            }
            catch (Exception)
            {
                throw;
            }
            return objTercero;
        }//funMakeDatosBasicos

        /// <summary>
        /// Sends only the SELECT_EMPRESAS_PRO sentencia and returns the procedure's rows as a
        /// DataTable. Its catch rethrows unchanged, like funDatosTercero's.
        /// </summary>
        public static DataTable funEmpresasPro()
        {
            DataTable dtbDatos = new DataTable();

            try
            {
                SqlParameter[] parSqlParametros = new SqlParameter[1];
                int intContador;
                intContador = -1;
                intContador++;
                parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_EMPRESAS_PRO");
                dtbDatos = SqlData.GetData(strSP, Constantes.BDD_PUNTO_VENTA, parSqlParametros);
            }
            catch (Exception)
            {
                throw;
            }

            return dtbDatos;
        }//funEmpresasPro

        /// <summary>
        /// Llena una entidad con los datos recibidos por parmetros, Usuario y Cliente
        /// </summary>
        /// <param name="sdrReader">SqlDataReader con valores correspondientes al cliente y al usuario</param>
        /// <returns>Entidad Cliente</returns>
        public static clsTercero funMakeDatosCompletos(SqlDataReader sdrReader)
        {
            // Fills a different subset from funMakeDatosBasicos. It adds DIE_DIRECCION, the credit
            // fields and PLC_ID, but leaves TER_APELLIDO, TER_TIPO_CLIENTE,
            // TER_CONTRIBUYENTE_ESPECIAL, TER_TIEMPO_ENTREGA and TIT_TIPO_TERCERO at their
            // defaults. An object from a like-search or by-id lookup passed straight to funUpdate
            // therefore sends null for apellido, tipo cliente and tiempo entrega and 0 for
            // contribuyente especial.
            clsTercero objTercero = new clsTercero();
            //Datos del usuario
            {
                // As in funMakeDatosBasicos, only these two keys lack a DBNull check. There is no
                // try/catch here, but the behaviour is the same because that one only rethrows.
                objTercero.TER_EMP_ID = Convert.ToInt32(sdrReader["TER_EMP_ID"]);
                objTercero.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);
                objTercero.TER_IDENTIFICACION = sdrReader["TER_IDENTIFICACION"] != DBNull.Value ? Convert.ToString(sdrReader["TER_IDENTIFICACION"]) : "";
                objTercero.TER_TIPO_IDENTIFICACION = sdrReader["TER_TIPO_IDENTIFICACION"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TIPO_IDENTIFICACION"]) : "";
                objTercero.TER_NOMBRE = sdrReader["TER_NOMBRE"] != DBNull.Value ? Convert.ToString(sdrReader["TER_NOMBRE"]) : "";
                objTercero.TER_CELULAR = sdrReader["TER_CELULAR"] != DBNull.Value ? Convert.ToString(sdrReader["TER_CELULAR"]) : "";
                objTercero.TER_TELEFONO = sdrReader["TER_TELEFONO"] != DBNull.Value ? Convert.ToString(sdrReader["TER_TELEFONO"]) : "";
                objTercero.TER_CORREO = sdrReader["TER_CORREO"] != DBNull.Value ? Convert.ToString(sdrReader["TER_CORREO"]) : "";
                objTercero.TER_RAZONSOCIAL = sdrReader["TER_RAZONSOCIAL"] != DBNull.Value ? Convert.ToString(sdrReader["TER_RAZONSOCIAL"]) : "";
                objTercero.TER_ESTADO = sdrReader["TER_ESTADO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TER_ESTADO"]) : 0;
                objTercero.DIE_DIRECCION = sdrReader["DIE_DIRECCION"] != DBNull.Value ? Convert.ToString(sdrReader["DIE_DIRECCION"]) : "";
                // Null credit days, credit state and PLC_ID all become 0.
                objTercero.TER_DIAS_CREDITO = sdrReader["TER_DIAS_CREDITO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TER_DIAS_CREDITO"]) : 0;
                // A null TER_CUPO_CREDITO becomes 0m, the same as a stored 0.
                objTercero.TER_CUPO_CREDITO = sdrReader["TER_CUPO_CREDITO"] != DBNull.Value ? Convert.ToDecimal(sdrReader["TER_CUPO_CREDITO"]) : 0;
                objTercero.TER_ESTADO_CREDITO = sdrReader["TER_ESTADO_CREDITO"] != DBNull.Value ? Convert.ToInt32(sdrReader["TER_ESTADO_CREDITO"]) : 0;
                objTercero.PLC_ID = sdrReader["PLC_ID"] != DBNull.Value ? Convert.ToInt32(sdrReader["PLC_ID"]) : 0;

            }
            return objTercero;
        }//funMakeDatosCompletos

        public static clsTercero funMakeFiltro(SqlDataReader sdrReader)
        {
            // Reads only TER_ID, which has no DBNull check, and TER_RAZONSOCIAL, so the result set
            // needs just those two columns.
            clsTercero objTercero = new clsTercero();
            {
                objTercero.TER_ID = Convert.ToInt32(sdrReader["TER_ID"]);                
                objTercero.TER_RAZONSOCIAL = sdrReader["TER_RAZONSOCIAL"] != DBNull.Value ? Convert.ToString(sdrReader["TER_RAZONSOCIAL"]) : "";
                

            }
            return objTercero;
        }//funMakeFiltro      

        public static clsTercero funMakeCuentaContable(SqlDataReader sdrReader)
        {
            // PLC_ID is converted without a DBNull check, so a null there throws
            // InvalidCastException rather than giving 0 as funMakeDatosCompletos does.
            clsTercero objDetalleCuenta = new clsTercero();
            {
                objDetalleCuenta.PLC_ID = Convert.ToInt32(sdrReader["PLC_ID"]);
                objDetalleCuenta.PLC_DESCRIPCION = sdrReader["PLC_DESCRIPCION"] != DBNull.Value ? Convert.ToString(sdrReader["PLC_DESCRIPCION"]) : "";
            
            }
            return objDetalleCuenta;
        }//funMakeCuentaContable

        /// <summary>
        /// Returns true when the procedure's scalar (how many partners hold the identification) is
        /// above zero, and false otherwise. A null scalar converts to 0 and gives false.
        /// </summary>
        public bool funExisteIdentificacion(SqlTransaction tran) 
        {
            Int32 intRetorno = 0;
            int intContador;
            SqlParameter[] parSqlParametros = new SqlParameter[21];//Arreglo con todots los parametros a utilizar
            intContador = -1;
            intContador++;
            // Only the company, identification type and identification are sent. TER_ID is not, so
            // the procedure is not told which tercero is asking.
            parSqlParametros[intContador] = new SqlParameter("@varSentencia", "SELECT_UNICO");
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@intIdEmpresa", TER_EMP_ID);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varTipoIdentificacion", TER_TIPO_IDENTIFICACION);
            intContador++;
            parSqlParametros[intContador] = new SqlParameter("@varIdentificacion", TER_IDENTIFICACION);
            // Run with the caller's transaction, the check sees rows that transaction has already
            // written but not yet committed. A check made just before funInsert on the same
            // transaction therefore counts earlier inserts from that transaction.
            if (tran == null)
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(Constantes.BDD_PUNTO_VENTA, strSP, parSqlParametros));
            }
            else
            {
                //Ejecuto el  SQL
                intRetorno = Convert.ToInt32(SqlData.Scalar(tran, strSP, parSqlParametros));
            }
            if (intRetorno > 0)
                return true;
            else
                return false;
        }//funExisteIdentificacion       

        #endregion EntityOperations
    }
}
