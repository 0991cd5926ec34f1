-- Contabilidad: the accounting database (MariaDB dialect). Loaded on every start, so every
-- statement must run again cleanly: tables only when missing, procedures replaced.
CREATE DATABASE IF NOT EXISTS Contabilidad CHARACTER SET utf8mb4;
USE Contabilidad;
