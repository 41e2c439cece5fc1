-- =====================================================================================
-- STAND-IN (sustituto) for the DATA of the real database: demo rows written only for the
-- tests of this project and for starting the screen by hand. Not real data.
-- Deletes every row of the stand-in tables, then inserts. Plain SQL only (no psql
-- meta-commands), so it can be sent as ONE command string (Npgsql) to reset the data.
--
-- Demo data
--   Groups    01 (Grupo demo), 02 (another group, to show group filtering)
--   Companies 001 (group 01), 002 (group 02)
--   Units     UNI Unidad (first unit), CAJ Caja (presentation)
--   Articles  (group 01)
--             ART1  1 CAJ = 12 UNI from 2000-01-01
--             ART2  1 CAJ =  6 UNI from 2000-01-01 and 8 UNI from 2030-01-01
--                   (so a conversion dated today uses 6, one dated 2030 or later uses 8,
--                    and one dated before 2000-01-01 has no factor and fails)
--   Stores    group 01  ALM1, ALM2 (granted to user dalrazo), ALM3 (granted only to user otro)
--             group 02  ALM9 (granted to dalrazo, but of group 02)
--   Locations ALM1  000000000000000002 (same code as pallet 2), A01, A02, A03, B01,
--                   MUELLE, X99 (inactive)
--             ALM2  C01, C02, MUELLE      ALM3  D01, MUELLE      ALM9  MUELLE
--   Pallets   (group 01 unless said, CANTIDAD1 in UNI, CANTIDAD2 null)
--     000000000000000001  ART1 EUR ALM1/A01  lot L1  120 UNI (10 CAJ)  active
--     000000000000000002  ART2 EUR ALM1/A02  lot L2   36 UNI ( 6 CAJ)  active
--     000000000000000003  ART1 EUR ALM1/B01  lot L3   24 UNI           INACTIVE
--                         (so B01 counts as free, but is still this pallet own location)
--     000000000000000004  ART1 AME ALM2/C01  lot L4   48 UNI ( 4 CAJ)  active
--     000000000000000005  ART2 EUR ALM1/000000000000000002  lot L5  12 UNI  active
--                         (keeps that location occupied, so proposals in ALM1 are
--                          A03, B01, MUELLE, then null)
--     000000000000000009  group 02  ART9 ALM9/MUELLE  active
--   Shipping  AGEN Agencia de transporte, PROP Medios propios, MENS Mensajería
--   Parameters company 001  SGA_GAUNITIP_VISUAL PRESEN, GACAJA_GAUBIC_DEF MUELLE,
--                           PDA_CODIF_EQUIV_ART N, PDA_UNIDAD2_SN N
--              company 002  SGA_GAUNITIP_VISUAL UNI1
--   Prompts   SGA_CAMBIO_UBIC (prompt6 is "Cant. (cajas):" and prompt7 "Destino")
--             SGA_CAMBIO_UBIC_UC (only the title: its buttons keep the code filled in)
--   Movements none (sga.gacaja_movi emptied, ids restart at 1)
-- =====================================================================================

DELETE FROM sga.gacaja_movi;
DELETE FROM sga.gacaja;
DELETE FROM sga.usuario_gaalmnom;
DELETE FROM sga.gaubic;
DELETE FROM sga.gaalmnom;
DELETE FROM sga.gaart_gaunitip;
DELETE FROM sga.gaart;
DELETE FROM sga.gvpalletip;
DELETE FROM sga.gaunitip;
DELETE FROM sga.parametro;
DELETE FROM sga.empresa;
DELETE FROM sga.empgrupo;
DELETE FROM sga.ggmenvio;
DELETE FROM sga.prompt;

SELECT setval(pg_get_serial_sequence('sga.gacaja_movi', 'id'), 1, false);

INSERT INTO sga.empgrupo (cod, descrip) VALUES
    ('01', 'Grupo demo'),
    ('02', 'Otro grupo');

INSERT INTO sga.empresa (cod, empgrupo_cod, descrip) VALUES
    ('001', '01', 'Empresa demo'),
    ('002', '02', 'Empresa de otro grupo');

INSERT INTO sga.gaunitip (cod, descrip) VALUES
    ('UNI', 'Unidad'),
    ('CAJ', 'Caja');

INSERT INTO sga.gaart (empgrupo_cod, cod, descrip, gaunitip_cod_uni1, gaunitip_cod_presen) VALUES
    ('01', 'ART1', 'Artículo uno', 'UNI', 'CAJ'),
    ('01', 'ART2', 'Artículo dos', 'UNI', 'CAJ'),
    ('02', 'ART9', 'Artículo de otro grupo', 'UNI', 'CAJ');

INSERT INTO sga.gaart_gaunitip (empgrupo_cod, gaart_cod, gaunitip_cod, fecdesde, factor) VALUES
    ('01', 'ART1', 'CAJ', '2000-01-01', 12),
    ('01', 'ART2', 'CAJ', '2000-01-01', 6),
    ('01', 'ART2', 'CAJ', '2030-01-01', 8),
    ('02', 'ART9', 'CAJ', '2000-01-01', 24);

INSERT INTO sga.gaalmnom (empgrupo_cod, cod, descrip) VALUES
    ('01', 'ALM1', 'Almacén central'),
    ('01', 'ALM2', 'Almacén norte'),
    ('01', 'ALM3', 'Almacén sur'),
    ('02', 'ALM9', 'Almacén de otro grupo');

INSERT INTO sga.gaubic (empgrupo_cod, gaalmnom_cod, cod, descrip, activa_sn) VALUES
    ('01', 'ALM1', '000000000000000002', 'Ubicación con código de palé', 'S'),
    ('01', 'ALM1', 'A01',    'Pasillo A, hueco 1', 'S'),
    ('01', 'ALM1', 'A02',    'Pasillo A, hueco 2', 'S'),
    ('01', 'ALM1', 'A03',    'Pasillo A, hueco 3', 'S'),
    ('01', 'ALM1', 'B01',    'Pasillo B, hueco 1', 'S'),
    ('01', 'ALM1', 'MUELLE', 'Muelle', 'S'),
    ('01', 'ALM1', 'X99',    'Ubicación dada de baja', 'N'),
    ('01', 'ALM2', 'C01',    'Pasillo C, hueco 1', 'S'),
    ('01', 'ALM2', 'C02',    'Pasillo C, hueco 2', 'S'),
    ('01', 'ALM2', 'MUELLE', 'Muelle', 'S'),
    ('01', 'ALM3', 'D01',    'Pasillo D, hueco 1', 'S'),
    ('01', 'ALM3', 'MUELLE', 'Muelle', 'S'),
    ('02', 'ALM9', 'MUELLE', 'Muelle', 'S');

INSERT INTO sga.usuario_gaalmnom (usuario, empgrupo_cod, gaalmnom_cod) VALUES
    ('dalrazo', '01', 'ALM1'),
    ('dalrazo', '01', 'ALM2'),
    ('otro',    '01', 'ALM3'),
    ('dalrazo', '02', 'ALM9');

INSERT INTO sga.gvpalletip (cod, descrip) VALUES
    ('EUR', 'Europalé 1200x800'),
    ('AME', 'Palé americano 1200x1000');

INSERT INTO sga.gacaja (empgrupo_cod, cod, gaart_cod, gvpalletip_cod, gaalmnom_act, gaubic_act,
                        lote, cantidad1, cantidad2, activa_sn) VALUES
    ('01', '000000000000000001', 'ART1', 'EUR', 'ALM1', 'A01', 'L1', 120, NULL, 'S'),
    ('01', '000000000000000002', 'ART2', 'EUR', 'ALM1', 'A02', 'L2',  36, NULL, 'S'),
    ('01', '000000000000000003', 'ART1', 'EUR', 'ALM1', 'B01', 'L3',  24, NULL, 'N'),
    ('01', '000000000000000004', 'ART1', 'AME', 'ALM2', 'C01', 'L4',  48, NULL, 'S'),
    ('01', '000000000000000005', 'ART2', 'EUR', 'ALM1', '000000000000000002', 'L5', 12, NULL, 'S'),
    ('02', '000000000000000009', 'ART9', 'EUR', 'ALM9', 'MUELLE', 'L9', 48, NULL, 'S');

INSERT INTO sga.ggmenvio (cod, descrip) VALUES
    ('AGEN', 'Agencia de transporte'),
    ('PROP', 'Medios propios'),
    ('MENS', 'Mensajería');

INSERT INTO sga.parametro (empresa_cod, parametro_cod, valor) VALUES
    ('001', 'SGA_GAUNITIP_VISUAL', 'PRESEN'),
    ('001', 'GACAJA_GAUBIC_DEF',   'MUELLE'),
    ('001', 'PDA_CODIF_EQUIV_ART', 'N'),
    ('001', 'PDA_UNIDAD2_SN',      'N'),
    ('002', 'SGA_GAUNITIP_VISUAL', 'UNI1');

INSERT INTO sga.prompt (formato, item, texto) VALUES
    ('SGA_CAMBIO_UBIC', 'prompt1',  'Palé:'),
    ('SGA_CAMBIO_UBIC', 'prompt2',  'Artículo:'),
    ('SGA_CAMBIO_UBIC', 'prompt3',  'Almacén:'),
    ('SGA_CAMBIO_UBIC', 'prompt4',  'Ubicación:'),
    ('SGA_CAMBIO_UBIC', 'prompt5',  'Lote:'),
    ('SGA_CAMBIO_UBIC', 'prompt6',  'Cant. (cajas):'),
    ('SGA_CAMBIO_UBIC', 'prompt7',  'Destino'),
    ('SGA_CAMBIO_UBIC', 'prompt90', 'Cambio de ubicación'),
    ('SGA_CAMBIO_UBIC', 'boton1',   '&Confirmar'),
    ('SGA_CAMBIO_UBIC', 'boton2',   'Rechazar'),
    ('SGA_CAMBIO_UBIC', 'boton3',   'Cancelar'),
    ('SGA_CAMBIO_UBIC', 'boton4',   'Borrar'),
    ('SGA_CAMBIO_UBIC_UC', 'prompt90', 'Ubicación o palé');
