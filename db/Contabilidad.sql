-- Contabilidad: the accounting database (MariaDB dialect). Loaded on every start, so every
-- statement must run again cleanly: tables only when missing, procedures replaced.
CREATE DATABASE IF NOT EXISTS Contabilidad CHARACTER SET utf8mb4;
USE Contabilidad;

DELIMITER //

-- The chart of accounts. Nothing in the library writes it: it is filled from outside.
CREATE TABLE IF NOT EXISTS CON_PLAN_CUENTAS (
    PLC_ID          INT AUTO_INCREMENT PRIMARY KEY,
    PLC_CODIGO      VARCHAR(30) NOT NULL,
    PLC_DESCRIPCION VARCHAR(250)
)//

CREATE OR REPLACE PROCEDURE prc_con_mantenimiento_plancuentas (
    IN s_varSentencia   VARCHAR(50),
    IN i_varPcCodigoCon VARCHAR(30))
BEGIN
    IF s_varSentencia = 'SELECT_PLCID_CUENTAS' THEN
        SELECT PLC_ID
          FROM CON_PLAN_CUENTAS
         WHERE PLC_CODIGO = i_varPcCodigoCon
         ORDER BY PLC_ID;
    END IF;
END//

DELIMITER ;
