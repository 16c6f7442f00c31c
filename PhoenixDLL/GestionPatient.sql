-- Base de données de la suite (version actuelle, aussi le format source "0.9.13 V1")
-- sqlite3 FICHIER < GestionPatient.sql
CREATE TABLE Type_Medicament (ID_Type INTEGER PRIMARY KEY, Type VARCHAR(255), Rmq VARCHAR(255));
CREATE TABLE Medicament (id_Medicament INTEGER PRIMARY KEY, id_Type INT, Rmq VARCHAR(255), Nom VARCHAR(255));
CREATE TABLE Reputation (id_Reputation INTEGER PRIMARY KEY, Label VARCHAR(255));
CREATE TABLE Honoraire (id_Honoraire INTEGER PRIMARY KEY, Type VARCHAR(255), Prix SMALLINT);
CREATE TABLE Medecin (id_medecin INTEGER PRIMARY KEY, Nom VARCHAR(255), Prenom VARCHAR(255), Adresse VARCHAR(255),
    Ville VARCHAR(255), CodePostal VARCHAR(255), Telephone VARCHAR(255), Fax VARCHAR(255), Homeopathe BIT, MedecinTraitant BIT);
CREATE TABLE Patient (id_Patient INTEGER PRIMARY KEY, Nom VARCHAR(255), Prenom VARCHAR(255), Lieu_Naissance VARCHAR(255),
    DateNaissance DATETIME, Adresse VARCHAR(255), Code_Postal VARCHAR(255), Profession VARCHAR(255), Ville VARCHAR(255),
    Telephone_Prive VARCHAR(255), Telephone_Professionel VARCHAR(255), Sexe VARCHAR(255), Mail VARCHAR(255),
    id_Reputation INT, id_Homeopathe INT, id_Medecin INT, id_honoraire INT, Motif_1 VARCHAR(255), Motif_2 VARCHAR(255),
    Derniere_MAJ DATETIME, FicheMedicale TEXT, Biodynamics TEXT, HE TEXT, Kinergetique TEXT, FICHE_SUPPL_1 TEXT,
    FICHE_SUPPL_2 TEXT, FICHE_SUPPL_3 TEXT, FICHE_SUPPL_4 TEXT, rdvRemarques TEXT, Mauvais_Payeur BIT, Dette_Patient INT,
    Prem_Consult DATETIME, Honoraire INT);
CREATE TABLE RendezVous (id_Rdv INTEGER PRIMARY KEY, id_Patient INT, came_to_rdv BIT, a_paye BIT, Debut DATETIME, Fin DATETIME,
    Titre VARCHAR(255), Message TEXT);
CREATE TABLE Prescription (ID_Prescription INTEGER PRIMARY KEY, id_Patient INT, id_Medicament INT, Date_P DATETIME, Rmq TEXT);
CREATE TABLE Photo (id_Photo INTEGER PRIMARY KEY, id_Patient INT, BinPic BLOB, Thumb BLOB, Remarques TEXT);

-- Requêtes enregistrées : paramètres ? dans l'ordre où les appelants les ajoutent
CREATE TABLE Procedures (Name VARCHAR(255) PRIMARY KEY, Sql TEXT);
INSERT INTO Procedures VALUES ('SELECT_Medecin',
    'SELECT * FROM Medecin WHERE Nom LIKE ? AND Prenom LIKE ? AND MedecinTraitant = ? AND Homeopathe = ?');
INSERT INTO Procedures VALUES ('SELECT_MedecinOnID', 'SELECT * FROM Medecin WHERE id_medecin = ?');
INSERT INTO Procedures VALUES ('INSERT_Medecin',
    'INSERT INTO Medecin (Nom, Prenom, Adresse, Ville, CodePostal, Telephone, Fax, Homeopathe, MedecinTraitant) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?)');
INSERT INTO Procedures VALUES ('UPDATE_Medecin',
    'UPDATE Medecin SET Nom = ?, Prenom = ?, Adresse = ?, Ville = ?, CodePostal = ?, Telephone = ?, Fax = ?, Homeopathe = ?, MedecinTraitant = ? WHERE id_medecin = ?');
INSERT INTO Procedures VALUES ('INSERT_Photo', 'INSERT INTO Photo (id_Patient, BinPic, Thumb, Remarques) VALUES (?, ?, ?, ?)');
