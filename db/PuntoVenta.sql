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

DELIMITER ;
