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

DELIMITER ;
