-- The shop's database on PostgreSQL 15: the tables, the view, func_get_text, isnull and the
-- four stored procedures (as functions) that the code-behind in src/ runs through the SQL Server
-- stand-in. Everything lives in schema dbo; names are lower case and unquoted, so the shop's
-- mixed-case T-SQL names (idUser, idTexty, Edoba) fold onto them.
-- Loaded by db/create.sh as role eshop.

SET client_encoding = 'UTF8';
SET search_path = dbo, public;

-- Languages offered in the header's list: 1 Czech, 2 English.
CREATE TABLE dbo.languages (
    id      integer PRIMARY KEY,
    zkratka varchar(10) NOT NULL
);

-- Every caption, one row per text id and language.
CREATE TABLE dbo.texty (
    id       integer NOT NULL,
    language integer NOT NULL REFERENCES dbo.languages (id),
    text     varchar(4000) NOT NULL,
    PRIMARY KEY (id, language)
);

-- The contact page's text per language.
CREATE TABLE dbo.kontakt (
    language integer PRIMARY KEY REFERENCES dbo.languages (id),
    body     text NOT NULL
);

-- A section per language; idtexty and popis are texty ids of its name and description.
CREATE TABLE dbo.article_sekce (
    id         integer NOT NULL,
    idtexty    integer NOT NULL,
    idlanguage integer NOT NULL REFERENCES dbo.languages (id),
    popis      integer NOT NULL,
    poradi     integer NOT NULL DEFAULT 0,
    PRIMARY KEY (id, idlanguage)
);

-- An article per language; sekce is the section's id; cenavip the price a signed-in VIP
-- customer pays.
CREATE TABLE dbo.article (
    id       integer NOT NULL,
    language integer NOT NULL REFERENCES dbo.languages (id),
    name     varchar(255) NOT NULL,
    popis    varchar(1000) NOT NULL DEFAULT '',
    cena     numeric(12,2) NOT NULL,
    cenavip  numeric(12,2),
    dph      integer NOT NULL DEFAULT 21,
    jednotka varchar(50) NOT NULL DEFAULT '',
    sekce    integer NOT NULL,
    image    varchar(255) NOT NULL DEFAULT '',
    PRIMARY KEY (id, language)
);

CREATE VIEW dbo.view_get_articles AS
SELECT a.popis, a.cena, a.name, a.dph, a.jednotka, a.image, a.id, a.sekce AS idsekce, a.language
FROM dbo.article a;

-- Countries for the address forms.
CREATE TABLE dbo.staty (
    id    integer PRIMARY KEY,
    nazev varchar(100) NOT NULL
);

-- Text ads shown beside the best sellers.
CREATE TABLE dbo.inzerce_textova (
    id              serial PRIMARY KEY,
    obsah           varchar(1000) NOT NULL,
    datumvlozeni    timestamp NOT NULL DEFAULT now(),
    datunmexpirace  timestamp
);

-- Customers; typ 666 is the shop's administrator, registration writes 0.
CREATE TABLE dbo.users (
    id             serial PRIMARY KEY,
    titul          varchar(50),
    firstname      varchar(100),
    middlename     varchar(100),
    lastname       varchar(100),
    firma          varchar(255),
    email          varchar(255),
    tel            varchar(50),
    pohlavi        varchar(10),
    typ            integer NOT NULL DEFAULT 0,
    ulice          varchar(255),
    cp             varchar(20),
    mesto          varchar(100),
    psc            varchar(20),
    stat           integer,
    fafirma        varchar(255),
    faulice        varchar(255),
    facp           varchar(20),
    famesto        varchar(100),
    fapsc          varchar(20),
    fastat         integer,
    faico          varchar(20),
    fadic          varchar(20),
    zasilatnovinky boolean NOT NULL DEFAULT false,
    edoba          varchar(50),
    loginname      varchar(100) NOT NULL,
    pwd            varchar(100) NOT NULL,
    sleva          integer NOT NULL DEFAULT 0,
    vip            boolean NOT NULL DEFAULT false
);

-- Orders: state 1 is a session's open basket, state 2 an order sent. iduser 0 is a guest.
CREATE TABLE dbo.orders (
    id            serial PRIMARY KEY,
    iduser        integer NOT NULL DEFAULT 0,
    session       varchar(100) NOT NULL,
    state         integer NOT NULL DEFAULT 1,
    typdoruceni   integer,
    zpusobplatby  integer,
    titul         varchar(50),
    userfirstname varchar(100),
    userlastname  varchar(100),
    firma         varchar(255),
    ulice         varchar(255),
    cp            varchar(20),
    mesto         varchar(100),
    psc           varchar(20),
    stat          integer,
    tel           varchar(50),
    email         varchar(255),
    fafirma       varchar(255),
    faulice       varchar(255),
    facp          varchar(20),
    famesto       varchar(100),
    fapsc         varchar(20),
    fastat        integer,
    faico         varchar(20),
    fadic         varchar(20)
);
CREATE INDEX orders_iduser ON dbo.orders (iduser);

-- The items of an order: pocet pieces of article idarticle.
CREATE TABLE dbo.order_items (
    id        serial PRIMARY KEY,
    idorder   integer NOT NULL REFERENCES dbo.orders (id) ON DELETE CASCADE,
    idarticle integer NOT NULL,
    pocet     integer NOT NULL CHECK (pocet > 0),
    UNIQUE (idorder, idarticle)
);

-- The text of that id in that language (NULL when there is none).
CREATE FUNCTION dbo.func_get_text(id bigint, language integer) RETURNS text
LANGUAGE sql STABLE AS $$
    SELECT t.text::text
    FROM dbo.texty t
    WHERE t.id = func_get_text.id AND t.language = func_get_text.language
$$;

-- SQL Server's isnull(x, '') gives back x's own type: '' for text, 0 for numbers, false for bit.
CREATE FUNCTION dbo.isnull(text, text) RETURNS text
LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, $2) $$;
CREATE FUNCTION dbo.isnull(integer, text) RETURNS integer
LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, CASE WHEN $2 = '' THEN 0 ELSE $2::integer END) $$;
CREATE FUNCTION dbo.isnull(boolean, text) RETURNS boolean
LANGUAGE sql IMMUTABLE AS $$ SELECT coalesce($1, CASE WHEN $2 = '' THEN false ELSE $2::boolean END) $$;

-- The catalogue's "buy": puts pocet pieces of the article into the session's open order
-- (state 1), creating that order with the session and user when there is none; the same
-- article again raises its count. errcode 0 and errmsg '' on success; errcode 1 with a
-- message, and nothing added, for an article that does not exist in that language.
CREATE FUNCTION dbo.proc_order_kosik_additem(
    iduser integer, idlanguage integer, session varchar, idarticle integer, pocet integer,
    OUT errcode integer, OUT errmsg varchar)
LANGUAGE plpgsql AS $$
#variable_conflict use_column
DECLARE
    v_order integer;
BEGIN
    IF NOT EXISTS (SELECT 1 FROM dbo.article a
                   WHERE a.id = proc_order_kosik_additem.idarticle
                     AND a.language = proc_order_kosik_additem.idlanguage) THEN
        errcode := 1;
        errmsg := 'Zboží ' || proc_order_kosik_additem.idarticle || ' neexistuje';
        RETURN;
    END IF;

    SELECT o.id INTO v_order
    FROM dbo.orders o
    WHERE o.session = proc_order_kosik_additem.session AND o.state = 1;
    IF v_order IS NULL THEN
        INSERT INTO dbo.orders (iduser, session, state)
        VALUES (proc_order_kosik_additem.iduser, proc_order_kosik_additem.session, 1)
        RETURNING id INTO v_order;
    END IF;

    INSERT INTO dbo.order_items AS i (idorder, idarticle, pocet)
    VALUES (v_order, proc_order_kosik_additem.idarticle, proc_order_kosik_additem.pocet)
    ON CONFLICT (idorder, idarticle) DO UPDATE SET pocet = i.pocet + EXCLUDED.pocet;

    errcode := 0;
    errmsg := '';
END
$$;

-- The number of pieces in the session's open order (NULL when empty, as SUM gives; the header shows 0 then).
CREATE FUNCTION dbo.proc_get_order_kosik_count(iduser integer, session varchar, OUT pocet integer)
LANGUAGE sql STABLE AS $$
    SELECT sum(i.pocet)::integer
    FROM dbo.orders o
    JOIN dbo.order_items i ON i.idorder = o.id
    WHERE o.state = 1 AND o.session = proc_get_order_kosik_count.session
$$;

-- The total price (pieces x the article's price in that language) of the session's open
-- order (NULL when empty, as SUM gives; the header shows 0 then).
CREATE FUNCTION dbo.proc_get_order_kosik_sum(iduser integer, language integer, session varchar,
                                             OUT cena numeric)
LANGUAGE sql STABLE AS $$
    SELECT sum(i.pocet * a.cena)::numeric(12,2)
    FROM dbo.orders o
    JOIN dbo.order_items i ON i.idorder = o.id
    JOIN dbo.article a ON a.id = i.idarticle AND a.language = proc_get_order_kosik_sum.language
    WHERE o.state = 1 AND o.session = proc_get_order_kosik_sum.session
$$;

-- The best sellers: the five articles with most pieces in orders sent (state 2), in that
-- language, most first (among equals, the one sold last first). cena is what this customer pays (the VIP price for a signed-in VIP,
-- else the ordinary price), beznacena always the ordinary price; images is the thumbnail path
-- as the catalogue builds it (ImagesData\x.jpg -> imagesData\small\x.jpg).
CREATE FUNCTION dbo.proc_get_mostpopularitems(language integer, isvip boolean, isauthenticated boolean)
RETURNS TABLE (id integer, name varchar, images varchar, cena numeric, beznacena numeric)
LANGUAGE sql STABLE AS $$
    SELECT a.id,
           a.name::varchar,
           replace(lower(a.image), 'imagesdata\', 'imagesData\small\')::varchar,
           CASE WHEN coalesce(proc_get_mostpopularitems.isvip, false)
                 AND coalesce(proc_get_mostpopularitems.isauthenticated, false)
                THEN coalesce(a.cenavip, a.cena)
                ELSE a.cena END::numeric(12,2),
           a.cena::numeric(12,2)
    FROM (SELECT i.idarticle, sum(i.pocet) AS kusu, max(o.id) AS posledni
          FROM dbo.order_items i
          JOIN dbo.orders o ON o.id = i.idorder
          WHERE o.state = 2
          GROUP BY i.idarticle) s
    JOIN dbo.article a ON a.id = s.idarticle AND a.language = proc_get_mostpopularitems.language
    ORDER BY s.kusu DESC, s.posledni DESC, a.id
    LIMIT 5
$$;
