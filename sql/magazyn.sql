-- Schema of the Magazyn database (MySQL / MariaDB). Load it into an empty database:
--   mysql magazyn < sql/magazyn.sql
-- The program sends every value as text: status holds "True"/"False", the flags 0/1.

CREATE TABLE pracownicy (
    id INT AUTO_INCREMENT PRIMARY KEY,
    imie VARCHAR(100) NOT NULL,
    nazwisko VARCHAR(100) NOT NULL,
    status VARCHAR(5) NOT NULL DEFAULT 'True'
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE dostawcy (
    id INT AUTO_INCREMENT PRIMARY KEY,
    nazwa VARCHAR(200) NOT NULL,
    skrocona_nazwa VARCHAR(20) NOT NULL,
    adres VARCHAR(300),
    tagi VARCHAR(300) NOT NULL,
    email VARCHAR(200) NOT NULL,
    zamawiac_automatycznie TINYINT(1) NOT NULL DEFAULT 0,
    czestotliwosc INT,
    dzien_zamowienia VARCHAR(20)
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE grupy_produktow (
    id INT AUTO_INCREMENT PRIMARY KEY,
    nazwa VARCHAR(100) NOT NULL
) DEFAULT CHARSET = utf8mb4;

CREATE TABLE pozycje_magazynowe (
    id INT AUTO_INCREMENT PRIMARY KEY,
    opis VARCHAR(300) NOT NULL,
    id_dostawcy INT,
    numer_katalogowy VARCHAR(100),
    kod_kreskowy VARCHAR(100) NOT NULL DEFAULT '',
    zakladany_stan INT NOT NULL DEFAULT 0,
    zamawiac_automatycznie TINYINT(1) NOT NULL DEFAULT 0,
    ilosc_w_opakowaniu INT NOT NULL DEFAULT 1,
    id_grupy_produktow INT,
    stan INT NOT NULL DEFAULT 0
) DEFAULT CHARSET = utf8mb4;
