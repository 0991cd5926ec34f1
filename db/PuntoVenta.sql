-- PuntoVenta: the point-of-sale database (MariaDB dialect). Loaded on every start, so every
-- statement must run again cleanly: tables only when missing, procedures replaced.
CREATE DATABASE IF NOT EXISTS PuntoVenta CHARACTER SET utf8mb4;
USE PuntoVenta;

DELIMITER //

-- ------------------------------------------------------------------ visit days (clsVisita)
CREATE TABLE IF NOT EXISTS PTV_VISITA (
    VTR_ID               INT AUTO_INCREMENT PRIMARY KEY,
    TER_ID               INT NOT NULL,
    VTR_EMP_ID           INT NOT NULL,
    VTR_ESTADO           INT NOT NULL DEFAULT 1,
    VTR_DIA              VARCHAR(20),
    VTR_HORA_DESDE       VARCHAR(10),
    VTR_HORA_HASTA       VARCHAR(10),
    VTR_DESCRIPCION      VARCHAR(250),
    VTR_USUARIO_CREA     VARCHAR(50),
    VTR_USUARIO_MODIFICA VARCHAR(50)
)//

CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_visita (
    IN varSentencia   VARCHAR(50),
    IN intId          INT,
    IN intTerId       INT,
    IN intEmpId       INT,
    IN intEstado      INT,
    IN varDia         VARCHAR(20),
    IN varHoraDesde   VARCHAR(10),
    IN varHoraHasta   VARCHAR(10),
    IN varUsuario     VARCHAR(50),
    IN varDescripcion VARCHAR(250))
BEGIN
    IF varSentencia = 'INSERT' THEN
        INSERT INTO PTV_VISITA (TER_ID, VTR_EMP_ID, VTR_ESTADO, VTR_DIA, VTR_HORA_DESDE, VTR_HORA_HASTA,
                                VTR_DESCRIPCION, VTR_USUARIO_CREA)
        VALUES (intTerId, intEmpId, intEstado, varDia, varHoraDesde, varHoraHasta, varDescripcion, varUsuario);
        SELECT LAST_INSERT_ID() AS VTR_ID;
    ELSEIF varSentencia = 'UPDATE' THEN
        UPDATE PTV_VISITA
           SET VTR_ESTADO = intEstado, VTR_DIA = varDia, VTR_HORA_DESDE = varHoraDesde,
               VTR_HORA_HASTA = varHoraHasta, VTR_DESCRIPCION = varDescripcion, VTR_USUARIO_MODIFICA = varUsuario
         WHERE VTR_ID = intId AND VTR_EMP_ID = intEmpId;
    ELSEIF varSentencia = 'SELECT' THEN
        SELECT VTR_ID, TER_ID, VTR_ESTADO, VTR_EMP_ID, VTR_DIA, VTR_HORA_DESDE, VTR_HORA_HASTA,
               VTR_DESCRIPCION, VTR_USUARIO_CREA, VTR_USUARIO_MODIFICA
          FROM PTV_VISITA
         WHERE TER_ID = intTerId AND VTR_EMP_ID = intEmpId
         ORDER BY VTR_ID;
    END IF;
END//

-- ------------------------------------------------------------------ partner addresses (clsDireccion)
CREATE TABLE IF NOT EXISTS PTV_DIRECCION_TERCERO (
    DIR_ID                 INT AUTO_INCREMENT PRIMARY KEY,
    TER_ID                 INT NOT NULL,
    DIE_EMP_ID             INT NOT NULL,
    DIE_TIPO               VARCHAR(20),
    DIE_PAIS               VARCHAR(50),
    DIE_REGION             VARCHAR(50),
    DIE_PROVINCIA          VARCHAR(50),
    DIE_CIUDAD             VARCHAR(50),
    DIE_CALLE_PRINCIPAL    VARCHAR(150),
    DIE_NUMERO             VARCHAR(20),
    DIE_CALLE_INTERSECCION VARCHAR(150),
    DIE_SECTOR             VARCHAR(100),
    DIE_OBSERVACIONES      VARCHAR(250),
    DIE_ESTADO             INT NOT NULL DEFAULT 1,
    DIE_USUARIO_CREA       VARCHAR(50),
    DIE_USUARIO_MODIFICA   VARCHAR(50)
)//

-- A company's own location. Nothing in the library writes it: it is filled from outside.
CREATE TABLE IF NOT EXISTS PTV_DIRECCION_EMPRESA (
    DIE_ID        INT AUTO_INCREMENT PRIMARY KEY,
    EMP_ID        INT NOT NULL,
    DIE_PAIS      VARCHAR(50),
    DIE_REGION    VARCHAR(50),
    DIE_PROVINCIA VARCHAR(50),
    DIE_CIUDAD    VARCHAR(50)
)//

CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_direccion (
    IN varSentencia         VARCHAR(50),
    IN intIdTercero         INT,
    IN intIdEmpresa         INT,
    IN intIdDireccion       INT,
    IN varTipo              VARCHAR(20),
    IN varPais              VARCHAR(50),
    IN varRegion            VARCHAR(50),
    IN varProvincia         VARCHAR(50),
    IN varCiudad            VARCHAR(50),
    IN varCallePrincipal    VARCHAR(150),
    IN varNumero            VARCHAR(20),
    IN varCalleInterseccion VARCHAR(150),
    IN varSector            VARCHAR(100),
    IN varObservacion       VARCHAR(250),
    IN intEstado            INT,
    IN varUsuarioCrea       VARCHAR(50),
    IN varUsuarioModifica   VARCHAR(50))
BEGIN
    IF varSentencia = 'INSERT' THEN
        INSERT INTO PTV_DIRECCION_TERCERO (TER_ID, DIE_EMP_ID, DIE_TIPO, DIE_PAIS, DIE_REGION, DIE_PROVINCIA,
                    DIE_CIUDAD, DIE_CALLE_PRINCIPAL, DIE_NUMERO, DIE_CALLE_INTERSECCION, DIE_SECTOR,
                    DIE_OBSERVACIONES, DIE_ESTADO, DIE_USUARIO_CREA)
        VALUES (intIdTercero, intIdEmpresa, varTipo, varPais, varRegion, varProvincia, varCiudad,
                varCallePrincipal, varNumero, varCalleInterseccion, varSector, varObservacion, intEstado,
                varUsuarioCrea);
        SELECT LAST_INSERT_ID() AS DIR_ID;
    ELSEIF varSentencia = 'UPDATE TODO' THEN
        UPDATE PTV_DIRECCION_TERCERO
           SET DIE_TIPO = varTipo, DIE_PAIS = varPais, DIE_REGION = varRegion, DIE_PROVINCIA = varProvincia,
               DIE_CIUDAD = varCiudad, DIE_CALLE_PRINCIPAL = varCallePrincipal, DIE_NUMERO = varNumero,
               DIE_CALLE_INTERSECCION = varCalleInterseccion, DIE_SECTOR = varSector,
               DIE_OBSERVACIONES = varObservacion, DIE_ESTADO = intEstado, DIE_USUARIO_MODIFICA = varUsuarioModifica
         WHERE DIR_ID = intIdDireccion AND DIE_EMP_ID = intIdEmpresa;
    ELSEIF varSentencia IN ('SELECT_UNO', 'SELECT') THEN
        -- DIE_TIPO_ID: the type's identifier, which is the type code stored in DIE_TIPO.
        SELECT TER_ID, DIR_ID, DIE_TIPO, DIE_PAIS, DIE_REGION, DIE_PROVINCIA, DIE_CIUDAD, DIE_CALLE_PRINCIPAL,
               DIE_NUMERO, DIE_CALLE_INTERSECCION, DIE_SECTOR, DIE_OBSERVACIONES, DIE_ESTADO, DIE_TIPO AS DIE_TIPO_ID
          FROM PTV_DIRECCION_TERCERO
         WHERE TER_ID = intIdTercero
           AND (varSentencia = 'SELECT' OR DIE_TIPO = varTipo)
           AND (varSentencia = 'SELECT_UNO' OR DIE_EMP_ID = intIdEmpresa)
         ORDER BY DIR_ID;
    END IF;
END//

CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_direccion_empresa (
    IN varSentencia VARCHAR(50),
    IN intEmpId     INT)
BEGIN
    IF varSentencia = 'SELECT_UNO' THEN
        SELECT EMP_ID, DIE_PAIS, DIE_REGION, DIE_PROVINCIA, DIE_CIUDAD
          FROM PTV_DIRECCION_EMPRESA
         WHERE EMP_ID = intEmpId
         ORDER BY DIE_ID;
    END IF;
END//

-- ------------------------------------------------------------------ partners (clsTercero)
CREATE TABLE IF NOT EXISTS PTV_TERCERO (
    TER_ID                     INT AUTO_INCREMENT PRIMARY KEY,
    TER_EMP_ID                 INT NOT NULL,
    TER_TIPO_GENERO            VARCHAR(20),
    TER_NOMBRE                 VARCHAR(150),
    TER_APELLIDO               VARCHAR(150),
    TER_RAZONSOCIAL            VARCHAR(250),
    TER_ESTADO_CIVIL           VARCHAR(20),
    TER_TIPO_CLIENTE           VARCHAR(20),
    TER_TIPO_IDENTIFICACION    VARCHAR(20),
    TER_IDENTIFICACION         VARCHAR(20),
    TER_CELULAR                VARCHAR(20),
    TER_TELEFONO               VARCHAR(20),
    TER_CORREO                 VARCHAR(150),
    TER_CONTRIBUYENTE_ESPECIAL INT NOT NULL DEFAULT 0,
    TER_ESTADO                 INT,
    TER_TIEMPO_ENTREGA         VARCHAR(50),
    TER_CUPO_CREDITO           DECIMAL(18,2),
    TER_ESTADO_CREDITO         INT,
    TER_TIPO_PAGO              VARCHAR(20),
    TER_DIAS_CREDITO           INT,
    TER_USUARIO_CREA           VARCHAR(50),
    TER_USUARIO_MODIFICA       VARCHAR(50)
)//

-- A partner's types (client, supplier 'PRO', contact...) per company, with its parent.
CREATE TABLE IF NOT EXISTS PTV_TIPO_TERCERO (
    TIT_ID               INT AUTO_INCREMENT PRIMARY KEY,
    TER_ID               INT NOT NULL,
    TIT_EMP_ID           INT,
    TIT_TIPO_TERCERO     VARCHAR(20),
    TIT_ID_PADRE         INT,
    TIT_ESTADO           INT,
    TIT_CUPO_CREDITO     DECIMAL(18,2),
    TIT_ESTADO_CREDITO   INT,
    TIT_DIAS_CREDITO     INT,
    TIT_TIPO_PAGO        VARCHAR(20),
    TIT_CODIGO_SAP       VARCHAR(50),
    TIT_USUARIO_CREA     VARCHAR(50),
    TIT_USUARIO_MODIFICA VARCHAR(50)
)//

-- A partner's ledger account (Contabilidad.CON_PLAN_CUENTAS) per company and partner type.
CREATE TABLE IF NOT EXISTS PTV_TERCERO_CUENTA (
    TCU_ID               INT AUTO_INCREMENT PRIMARY KEY,
    TER_ID               INT NOT NULL,
    TCU_EMP_ID           INT,
    TCU_TIPO_TERCERO     VARCHAR(20),
    PLC_ID               INT NOT NULL,
    TCU_USUARIO_CREA     VARCHAR(50),
    TCU_USUARIO_MODIFICA VARCHAR(50)
)//

-- One row per partner and type, with its first address as one text and its ledger account.
CREATE OR REPLACE VIEW VW_PTV_TERCERO AS
SELECT t.TER_EMP_ID, t.TER_ID, t.TER_IDENTIFICACION, t.TER_TIPO_IDENTIFICACION, t.TER_NOMBRE, t.TER_APELLIDO,
       t.TER_RAZONSOCIAL, t.TER_TELEFONO, t.TER_CELULAR, t.TER_CORREO, t.TER_CONTRIBUYENTE_ESPECIAL,
       t.TER_TIPO_CLIENTE, t.TER_ESTADO, t.TER_TIEMPO_ENTREGA, tt.TIT_TIPO_TERCERO,
       (SELECT CONCAT_WS(' ', d.DIE_CALLE_PRINCIPAL, d.DIE_NUMERO, d.DIE_CALLE_INTERSECCION, d.DIE_CIUDAD)
          FROM PTV_DIRECCION_TERCERO d
         WHERE d.TER_ID = t.TER_ID AND d.DIE_EMP_ID = t.TER_EMP_ID
         ORDER BY d.DIR_ID LIMIT 1) AS DIE_DIRECCION,
       t.TER_DIAS_CREDITO, t.TER_CUPO_CREDITO, t.TER_ESTADO_CREDITO,
       (SELECT c.PLC_ID FROM PTV_TERCERO_CUENTA c
         WHERE c.TER_ID = t.TER_ID AND c.TCU_EMP_ID = t.TER_EMP_ID AND c.TCU_TIPO_TERCERO = tt.TIT_TIPO_TERCERO
         ORDER BY c.TCU_ID LIMIT 1) AS PLC_ID
  FROM PTV_TERCERO t
  JOIN PTV_TIPO_TERCERO tt ON tt.TER_ID = t.TER_ID AND tt.TIT_EMP_ID = t.TER_EMP_ID//

CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_tercero (
    IN varSentencia             VARCHAR(50),
    IN intIdEmpresa             INT,
    IN intIdTercero             INT,
    IN intID                    INT,
    IN varTipoGenero            VARCHAR(20),
    IN varNombre                VARCHAR(150),
    IN varApellido              VARCHAR(150),
    IN varRazonSocial           VARCHAR(250),
    IN varEstadoCivil           VARCHAR(20),
    IN varTipoCliente           VARCHAR(20),
    IN varTipoIdentificacion    VARCHAR(20),
    IN varIdentificacion        VARCHAR(20),
    IN varCelular               VARCHAR(20),
    IN varTelefono              VARCHAR(20),
    IN varCorreo                VARCHAR(150),
    IN intContribuyenteEspecial INT,
    IN intEstado                INT,
    IN varUsuarioCrea           VARCHAR(50),
    IN varUsuarioModifica       VARCHAR(50),
    IN varTiempoEntrega         VARCHAR(50),
    IN intIdPlanCuenta          INT,
    IN decCupoCredito           DECIMAL(18,2),
    IN intEstadoCredito         INT,
    IN varTipoPago              VARCHAR(20),
    IN intDiasCredito           INT,
    IN intIdPadre               INT,
    IN varTipoTercero           VARCHAR(20),
    IN varValor                 VARCHAR(250),
    IN varFiltro                VARCHAR(20))
BEGIN
    DECLARE intNuevo INT;
    IF varSentencia = 'INSERT' THEN
        INSERT INTO PTV_TERCERO (TER_EMP_ID, TER_TIPO_GENERO, TER_NOMBRE, TER_APELLIDO, TER_RAZONSOCIAL,
                    TER_ESTADO_CIVIL, TER_TIPO_CLIENTE, TER_TIPO_IDENTIFICACION, TER_IDENTIFICACION, TER_CELULAR,
                    TER_TELEFONO, TER_CORREO, TER_CONTRIBUYENTE_ESPECIAL, TER_ESTADO, TER_TIEMPO_ENTREGA,
                    TER_CUPO_CREDITO, TER_ESTADO_CREDITO, TER_TIPO_PAGO, TER_DIAS_CREDITO, TER_USUARIO_CREA,
                    TER_USUARIO_MODIFICA)
        VALUES (intIdEmpresa, varTipoGenero, varNombre, varApellido, varRazonSocial, varEstadoCivil, varTipoCliente,
                varTipoIdentificacion, varIdentificacion, varCelular, varTelefono, varCorreo,
                IFNULL(intContribuyenteEspecial, 0), intEstado, varTiempoEntrega, decCupoCredito, intEstadoCredito,
                varTipoPago, intDiasCredito, varUsuarioCrea, varUsuarioModifica);
        SET intNuevo = LAST_INSERT_ID();
        INSERT INTO PTV_TIPO_TERCERO (TER_ID, TIT_EMP_ID, TIT_TIPO_TERCERO, TIT_ID_PADRE, TIT_ESTADO, TIT_USUARIO_CREA)
        VALUES (intNuevo, intIdEmpresa, varTipoTercero, intIdPadre, intEstado, varUsuarioCrea);
        IF intIdPlanCuenta > 0 THEN
            INSERT INTO PTV_TERCERO_CUENTA (TER_ID, TCU_EMP_ID, TCU_TIPO_TERCERO, PLC_ID, TCU_USUARIO_CREA)
            VALUES (intNuevo, intIdEmpresa, varTipoTercero, intIdPlanCuenta, varUsuarioCrea);
        END IF;
        SELECT intNuevo AS TER_ID;
    ELSEIF varSentencia = 'UPDATE' THEN
        UPDATE PTV_TERCERO
           SET TER_NOMBRE = varNombre, TER_APELLIDO = varApellido, TER_RAZONSOCIAL = varRazonSocial,
               TER_TELEFONO = varTelefono, TER_CELULAR = varCelular, TER_CORREO = varCorreo,
               TER_IDENTIFICACION = varIdentificacion, TER_TIPO_IDENTIFICACION = varTipoIdentificacion,
               TER_TIPO_CLIENTE = varTipoCliente, TER_USUARIO_MODIFICA = varUsuarioModifica,
               TER_CONTRIBUYENTE_ESPECIAL = IFNULL(intContribuyenteEspecial, 0), TER_ESTADO_CREDITO = intEstadoCredito,
               TER_CUPO_CREDITO = decCupoCredito, TER_DIAS_CREDITO = intDiasCredito, TER_TIPO_PAGO = varTipoPago,
               TER_TIEMPO_ENTREGA = varTiempoEntrega, TER_ESTADO = intEstado
         WHERE TER_ID = intIdTercero AND TER_EMP_ID = intIdEmpresa;
    ELSEIF varSentencia = 'SELECT_IDENTIFICACION' THEN
        SELECT TER_EMP_ID, TER_ID, TER_IDENTIFICACION, TER_TIPO_IDENTIFICACION, TER_NOMBRE, TER_APELLIDO,
               TER_RAZONSOCIAL, TER_TELEFONO, TER_CELULAR, TER_CORREO, TER_CONTRIBUYENTE_ESPECIAL,
               TER_TIPO_CLIENTE, TER_ESTADO, TER_TIEMPO_ENTREGA, TIT_TIPO_TERCERO
          FROM VW_PTV_TERCERO
         WHERE TER_IDENTIFICACION = varIdentificacion AND TER_EMP_ID = intIdEmpresa
         ORDER BY TER_ID;
    ELSEIF varSentencia = 'INSERT CUENTA' THEN
        INSERT INTO PTV_TERCERO_CUENTA (TER_ID, TCU_EMP_ID, TCU_TIPO_TERCERO, PLC_ID, TCU_USUARIO_CREA)
        VALUES (intIdTercero, intIdEmpresa, varTipoTercero, intIdPlanCuenta, varUsuarioCrea);
        SELECT LAST_INSERT_ID() AS TCU_ID;
    ELSEIF varSentencia = 'UPDATE CUENTA' THEN
        UPDATE PTV_TERCERO_CUENTA
           SET PLC_ID = intIdPlanCuenta, TCU_USUARIO_MODIFICA = varUsuarioCrea
         WHERE TER_ID = intIdTercero AND TCU_EMP_ID = intIdEmpresa AND TCU_TIPO_TERCERO = varTipoTercero;
        SELECT ROW_COUNT() AS FILAS;
    ELSEIF varSentencia IN ('SELECT_LIKE_IDENTIFICACION', 'SELECT_LIKE_NOMBRES', 'SELECT_LIKE_RAZON',
                            'SELECT_BY_ID', 'SELECT_BY_ID_R') THEN
        SELECT TER_EMP_ID, TER_ID, TER_IDENTIFICACION, TER_TIPO_IDENTIFICACION, TER_NOMBRE, TER_CELULAR,
               TER_TELEFONO, TER_CORREO, TER_RAZONSOCIAL, TER_ESTADO, DIE_DIRECCION, TER_DIAS_CREDITO,
               TER_CUPO_CREDITO, TER_ESTADO_CREDITO, PLC_ID
          FROM VW_PTV_TERCERO
         WHERE TIT_TIPO_TERCERO = varTipoTercero
           AND CASE varSentencia
                   WHEN 'SELECT_LIKE_IDENTIFICACION' THEN TER_IDENTIFICACION LIKE CONCAT('%', varValor, '%')
                   WHEN 'SELECT_LIKE_NOMBRES' THEN CONCAT_WS(' ', TER_NOMBRE, TER_APELLIDO) LIKE CONCAT('%', varValor, '%')
                   WHEN 'SELECT_LIKE_RAZON' THEN TER_RAZONSOCIAL LIKE CONCAT('%', varValor, '%')
                   ELSE TER_ID = intID AND TER_EMP_ID = intIdEmpresa
               END
         ORDER BY TER_ID;
    ELSEIF varSentencia = 'SELECT_FILTRO' THEN
        SELECT TER_ID, TER_RAZONSOCIAL
          FROM PTV_TERCERO
         WHERE TER_RAZONSOCIAL LIKE CONCAT('%', varRazonSocial, '%')
         ORDER BY TER_ID;
    ELSEIF varSentencia = 'SELECT_CUENTA_CONTABLE' THEN
        SELECT c.PLC_ID, p.PLC_DESCRIPCION
          FROM PTV_TERCERO_CUENTA c
          LEFT JOIN Contabilidad.CON_PLAN_CUENTAS p ON p.PLC_ID = c.PLC_ID
         WHERE c.TER_ID = intIdTercero AND c.TCU_EMP_ID = intIdEmpresa AND c.TCU_TIPO_TERCERO = varTipoTercero
         ORDER BY c.TCU_ID;
    ELSEIF varSentencia = 'SELECT_REPORTE_TERCERO' THEN
        -- An empty or NULL filter means any. varFiltro names the field that varValor is looked for
        -- in: IDENTIFICACION, NOMBRES or RAZON.
        SELECT TER_ID, TER_EMP_ID, TIT_TIPO_TERCERO, TER_TIPO_CLIENTE, TER_TIPO_IDENTIFICACION, TER_IDENTIFICACION,
               TER_NOMBRE, TER_APELLIDO, TER_RAZONSOCIAL, TER_TELEFONO, TER_CELULAR, TER_CORREO, DIE_DIRECCION,
               TER_ESTADO
          FROM VW_PTV_TERCERO
         WHERE (IFNULL(varTipoTercero, '') = '' OR TIT_TIPO_TERCERO = varTipoTercero)
           AND (IFNULL(varTipoCliente, '') = '' OR TER_TIPO_CLIENTE = varTipoCliente)
           AND (IFNULL(varTipoIdentificacion, '') = '' OR TER_TIPO_IDENTIFICACION = varTipoIdentificacion)
           AND (IFNULL(varFiltro, '') = '' OR IFNULL(varValor, '') = ''
                OR CASE varFiltro
                       WHEN 'IDENTIFICACION' THEN TER_IDENTIFICACION
                       WHEN 'NOMBRES' THEN CONCAT_WS(' ', TER_NOMBRE, TER_APELLIDO)
                       WHEN 'RAZON' THEN TER_RAZONSOCIAL
                   END LIKE CONCAT('%', varValor, '%'))
         ORDER BY TER_ID;
    ELSEIF varSentencia = 'SELECT_EMPRESAS_PRO' THEN
        -- The supplier companies: partners of the supplier type, 'PRO'.
        SELECT TER_ID, TER_EMP_ID, TER_IDENTIFICACION, TER_RAZONSOCIAL
          FROM VW_PTV_TERCERO
         WHERE TIT_TIPO_TERCERO = 'PRO'
         ORDER BY TER_ID;
    ELSEIF varSentencia = 'SELECT_UNICO' THEN
        SELECT COUNT(*) AS TOTAL
          FROM PTV_TERCERO
         WHERE TER_EMP_ID = intIdEmpresa AND TER_TIPO_IDENTIFICACION = varTipoIdentificacion
           AND TER_IDENTIFICACION = varIdentificacion;
    END IF;
END//

-- ------------------------------------------------------------------ partner types (clsTipoTercero)
CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_tipo_tercero (
    IN varSentencia       VARCHAR(50),
    IN intIdTercero       INT,
    IN intIdEmpresa       INT,
    IN varTipoTercero     VARCHAR(20),
    IN intIdPadre         INT,
    IN intEstado          INT,
    IN varUsuarioCrea     VARCHAR(50),
    IN varUsuarioModifica VARCHAR(50),
    IN varCodigoSAP       VARCHAR(50),
    IN decCupoCredito     DECIMAL(18,2),
    IN intEstadoCredito   INT,
    IN intDiasCredito     INT,
    IN varTipoPago        VARCHAR(20))
BEGIN
    IF varSentencia = 'INSERT' THEN
        INSERT INTO PTV_TIPO_TERCERO (TER_ID, TIT_EMP_ID, TIT_TIPO_TERCERO, TIT_ID_PADRE, TIT_ESTADO, TIT_CODIGO_SAP,
                    TIT_USUARIO_CREA, TIT_USUARIO_MODIFICA)
        VALUES (intIdTercero, intIdEmpresa, varTipoTercero, intIdPadre, intEstado, varCodigoSAP, varUsuarioCrea,
                varUsuarioModifica);
        SELECT LAST_INSERT_ID() AS TIT_ID;
    ELSEIF varSentencia = 'UPDATE PADRE' THEN
        UPDATE PTV_TIPO_TERCERO
           SET TIT_ESTADO = intEstado, TIT_USUARIO_MODIFICA = varUsuarioModifica
         WHERE TIT_ID_PADRE = intIdPadre AND TIT_EMP_ID = intIdEmpresa AND TIT_TIPO_TERCERO = varTipoTercero;
    ELSEIF varSentencia = 'UPDATE' THEN
        UPDATE PTV_TIPO_TERCERO
           SET TIT_CUPO_CREDITO = decCupoCredito, TIT_ESTADO_CREDITO = intEstadoCredito, TIT_DIAS_CREDITO = intDiasCredito,
               TIT_TIPO_PAGO = varTipoPago, TIT_CODIGO_SAP = varCodigoSAP, TIT_USUARIO_MODIFICA = varUsuarioModifica
         WHERE TER_ID = intIdTercero AND TIT_TIPO_TERCERO = varTipoTercero;
    ELSEIF varSentencia = 'SELECT_UNO' THEN
        SELECT TIT_TIPO_TERCERO, TIT_ID_PADRE, TIT_ESTADO
          FROM PTV_TIPO_TERCERO
         WHERE TER_ID = intIdTercero
         ORDER BY TIT_ID;
    ELSEIF varSentencia = 'SELECT_CODIGO_SAP' THEN
        SELECT TER_ID, TIT_TIPO_TERCERO, TIT_ID_PADRE, TIT_ESTADO
          FROM PTV_TIPO_TERCERO
         WHERE TIT_CODIGO_SAP = varCodigoSAP
         ORDER BY TIT_ID;
    ELSEIF varSentencia = 'SELECT_BY_TIPO' THEN
        SELECT TIT_TIPO_TERCERO, TIT_ID_PADRE, TIT_ESTADO, TIT_CUPO_CREDITO, TIT_ESTADO_CREDITO, TIT_TIPO_PAGO,
               TIT_DIAS_CREDITO, TIT_CODIGO_SAP
          FROM PTV_TIPO_TERCERO
         WHERE TER_ID = intIdTercero AND TIT_TIPO_TERCERO = varTipoTercero
         ORDER BY TIT_ID;
    ELSEIF varSentencia = 'SELECT_BY_PADRE' THEN
        SELECT t.TER_ID, tt.TIT_TIPO_TERCERO, tt.TIT_ID_PADRE, tt.TIT_ESTADO, t.TER_IDENTIFICACION,
               t.TER_TIPO_IDENTIFICACION, t.TER_CELULAR, t.TER_CORREO, t.TER_RAZONSOCIAL
          FROM PTV_TIPO_TERCERO tt
          JOIN PTV_TERCERO t ON t.TER_ID = tt.TER_ID
         WHERE tt.TIT_ID_PADRE = intIdPadre AND tt.TIT_EMP_ID = intIdEmpresa
         ORDER BY tt.TIT_ID;
    END IF;
END//

-- ------------------------------------------------------------------ classifications (clsClasificacion)
CREATE TABLE IF NOT EXISTS PTV_CLASIFICACION (
    CSF_ID               INT AUTO_INCREMENT PRIMARY KEY,
    TER_ID               INT NOT NULL,
    CSF_EMP_ID           INT NOT NULL,
    CSF_TIPO_ID          INT NOT NULL,
    CSF_PADRE_ID         INT NOT NULL DEFAULT 0,
    CSF_ESTADO           INT NOT NULL DEFAULT 1,
    CSF_USUARIO_CREA     VARCHAR(50),
    CSF_USUARIO_MODIFICA VARCHAR(50)
)//

CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_clasificacion (
    IN varSentencia VARCHAR(50),
    IN intTerId     INT,
    IN intEmpId     INT,
    IN intTipoId    INT,
    IN intPadreId   INT,
    IN intEstado    INT,
    IN varUsuario   VARCHAR(50))
BEGIN
    IF varSentencia = 'INSERT' THEN
        INSERT INTO PTV_CLASIFICACION (TER_ID, CSF_EMP_ID, CSF_TIPO_ID, CSF_PADRE_ID, CSF_ESTADO, CSF_USUARIO_CREA)
        VALUES (intTerId, intEmpId, intTipoId, intPadreId, intEstado, varUsuario);
        SELECT LAST_INSERT_ID() AS CSF_ID;
    ELSEIF varSentencia = 'UPDATE' THEN
        UPDATE PTV_CLASIFICACION
           SET CSF_PADRE_ID = intPadreId, CSF_ESTADO = intEstado, CSF_USUARIO_MODIFICA = varUsuario
         WHERE TER_ID = intTerId AND CSF_EMP_ID = intEmpId AND CSF_TIPO_ID = intTipoId;
    ELSEIF varSentencia IN ('SELECT', 'SELECT UNO') THEN
        SELECT CSF_ID, TER_ID, CSF_ESTADO, CSF_TIPO_ID, CSF_PADRE_ID, CSF_EMP_ID, CSF_USUARIO_CREA, CSF_USUARIO_MODIFICA
          FROM PTV_CLASIFICACION
         WHERE TER_ID = intTerId AND CSF_EMP_ID = intEmpId
           AND (varSentencia = 'SELECT' OR CSF_TIPO_ID = intTipoId)
         ORDER BY CSF_ID;
    END IF;
END//

-- ------------------------------------------------------------------ coverages (clsCobertura)
-- The coverage types; nothing in the library writes them: whoever owns that list fills it.
CREATE TABLE IF NOT EXISTS PTV_TIPO_COBERTURA (
    TCO_ID          INT PRIMARY KEY,
    TCO_DESCRIPCION VARCHAR(150)
)//

CREATE TABLE IF NOT EXISTS PTV_COBERTURA (
    CBR_ID               INT AUTO_INCREMENT PRIMARY KEY,
    TER_ID               INT NOT NULL,
    CBR_EMP_ID           INT NOT NULL,
    CBR_TIPO_ID          INT,
    CBR_TIPO_COB_ID      INT,
    CBR_PADRE_ID         INT,
    CBR_ESTADO           INT NOT NULL DEFAULT 1,
    CBR_DESCRIPCION      VARCHAR(250),
    CBR_USUARIO_CREA     VARCHAR(50),
    CBR_USUARIO_MODIFICA VARCHAR(50)
)//

CREATE OR REPLACE PROCEDURE prc_ptv_mantenimiento_cobertura (
    IN varSentencia       VARCHAR(50),
    IN intTerId           INT,
    IN intEmpId           INT,
    IN intTipoId          INT,
    IN intTipoCoberturaId INT,
    IN intPadreId         INT,
    IN intEstado          INT,
    IN varUsuario         VARCHAR(50),
    IN varDescripcion     VARCHAR(250))
BEGIN
    IF varSentencia = 'INSERT' THEN
        INSERT INTO PTV_COBERTURA (TER_ID, CBR_EMP_ID, CBR_TIPO_ID, CBR_TIPO_COB_ID, CBR_PADRE_ID, CBR_ESTADO,
                    CBR_DESCRIPCION, CBR_USUARIO_CREA)
        VALUES (intTerId, intEmpId, intTipoId, intTipoCoberturaId, intPadreId, intEstado, varDescripcion, varUsuario);
        SELECT LAST_INSERT_ID() AS CBR_ID;
    ELSEIF varSentencia = 'SELECT EXIST' THEN
        SELECT COUNT(*) AS TOTAL
          FROM PTV_COBERTURA
         WHERE TER_ID = intTerId AND CBR_EMP_ID = intEmpId AND CBR_TIPO_ID = intTipoId
           AND CBR_TIPO_COB_ID = intTipoCoberturaId;
    ELSEIF varSentencia = 'UPDATE' THEN
        UPDATE PTV_COBERTURA
           SET CBR_ESTADO = intEstado, CBR_DESCRIPCION = varDescripcion, CBR_USUARIO_MODIFICA = varUsuario
         WHERE TER_ID = intTerId AND CBR_EMP_ID = intEmpId AND CBR_TIPO_ID = intTipoId
           AND CBR_TIPO_COB_ID = intTipoCoberturaId;
    ELSEIF varSentencia = 'SELECT' THEN
        SELECT c.CBR_ID, c.TER_ID, c.CBR_ESTADO, c.CBR_EMP_ID, c.CBR_TIPO_ID, c.CBR_USUARIO_CREA, c.CBR_USUARIO_MODIFICA,
               c.CBR_DESCRIPCION, c.CBR_TIPO_COB_ID, t.TCO_DESCRIPCION AS CBR_TIPO_COB_DESC, c.CBR_PADRE_ID
          FROM PTV_COBERTURA c
          LEFT JOIN PTV_TIPO_COBERTURA t ON t.TCO_ID = c.CBR_TIPO_COB_ID
         WHERE c.TER_ID = intTerId AND c.CBR_EMP_ID = intEmpId
         ORDER BY c.CBR_ID;
    END IF;
END//

DELIMITER ;
