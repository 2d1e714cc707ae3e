-- The shop's data: languages, every caption the pages and controls ask for in Czech (1) and
-- English (2), sections and articles in both languages, countries, text ads, contact texts,
-- the administrator and a VIP customer, and a few orders already sent (the best sellers).
-- Loaded by db/create.sh after schema.sql.

SET client_encoding = 'UTF8';
SET search_path = dbo, public;

INSERT INTO dbo.languages (id, zkratka) VALUES
    (1, 'CZ'),
    (2, 'EN');

-- Captions: (id, Czech, English).
INSERT INTO dbo.texty (id, language, text)
SELECT t.id, l.language, CASE l.language WHEN 1 THEN t.cz ELSE t.en END
FROM (VALUES
    -- Header and footer links (1-6, 10, 7), header basket labels (8, 9), Label7/footer (11),
    -- footer line (12), administration link (34)
    (1,    'Úvod',                                   'Home'),
    (2,    'Katalog zboží',                          'Catalogue'),
    (3,    'Registrace',                             'Register'),
    (4,    'Přihlášení',                             'Sign in'),
    (5,    'Kontakty',                               'Contact us'),
    (6,    'Objednat s registrací',                  'Order with an account'),
    (7,    'Košík',                                  'Basket'),
    (8,    'Počet kusů v košíku:',                   'Items in basket:'),
    (9,    'Celkem Kč:',                             'Total CZK:'),
    (10,   'Objednat bez registrace',                'Order without an account'),
    (11,   'Můj účet',                               'My account'),
    (12,   '© 2024 Kávový koutek s.r.o., všechna práva vyhrazena.',
           '© 2024 Coffee Corner Ltd., all rights reserved.'),
    (34,   'Administrace',                           'Administration'),
    -- Best sellers and text ads headings
    (23,   'Nejprodávanější zboží',                  'Best sellers'),
    (24,   'Inzerce',                                'Small ads'),
    -- Left panel: search, "only this section", price bounds, section list
    (25,   'Hledat:',                                'Search:'),
    (28,   'jen v této sekci',                       'only in this section'),
    (29,   'Cena od:',                               'Price from:'),
    (30,   'Cena do:',                               'Price to:'),
    (32,   'Filtr podle ceny (Kč)',                  'Filter by price (CZK)'),
    (47,   'Sekce:',                                 'Section:'),
    -- Messages (Msg.aspx?idmsg=)
    (64,   'Vaše objednávka byla odeslána. Děkujeme za nákup!',
           'Your order has been sent. Thank you for shopping with us!'),
    (65,   'Registrace proběhla úspěšně. Nyní se můžete přihlásit.',
           'You have been registered. You can sign in now.'),
    -- Registration: sign-in panel, new account
    (91,   'Přihlášení registrovaného zákazníka',    'Sign in as a registered customer'),
    (92,   'Přihlašovací jméno:',                    'Login name:'),
    (93,   'Heslo:',                                 'Password:'),
    (94,   'Heslo znovu:',                           'Repeat password:'),
    (95,   'Oslovení:',                              'Salutation:'),
    (96,   'paní',                                   'Mrs/Ms'),
    (97,   'pan',                                    'Mr'),
    (98,   'Chci dostávat novinky e-mailem',         'Send me news by e-mail'),
    (99,   'Registrace nového zákazníka',            'New customer registration'),
    -- Address forms (registration and the checkout without an account)
    (102,  'Kontaktní a dodací údaje',               'Contact and delivery details'),
    (103,  'Titul:',                                 'Title:'),
    (104,  'Jméno:',                                 'Name:'),
    (105,  'Firma:',                                 'Company:'),
    (106,  'Ulice:',                                 'Street:'),
    (107,  'PSČ:',                                   'Postcode:'),
    (108,  'Stát:',                                  'Country:'),
    (109,  'Telefon:',                               'Phone:'),
    (110,  'Příjmení:',                              'Surname:'),
    (111,  'Číslo popisné:',                         'House number:'),
    (112,  'Město:',                                 'Town:'),
    (113,  'E-mail:',                                'E-mail address:'),
    (114,  'Fakturační údaje',                       'Billing details'),
    (115,  'Vyplňte, jen pokud se liší od dodací adresy.',
           'Fill in only if different from the delivery address.'),
    (116,  'IČO:',                                   'Company ID:'),
    (117,  'DIČ:',                                   'VAT number:'),
    (130,  'Zrušení účtu:',                          'Close account:'),
    (131,  'smazat můj účet (zadejte jméno a heslo výše)',
           'delete my account (enter your login name and password above)'),
    (132,  'Uložit',                                 'Save'),
    (133,  'Přihlásit',                              'Log in'),
    -- Contact form
    (144,  'Předmět:',                               'Subject:'),
    (145,  'Text dotazu:',                           'Your message:'),
    (146,  'Váš e-mail:',                            'Your e-mail:'),
    (147,  'Odeslat dotaz',                          'Send message'),
    -- Checkouts
    (149,  'Objednávka bez registrace',              'Order without an account'),
    (150,  'Vyplňte prosím dodací údaje. Položky označené * jsou povinné.',
           'Please fill in your delivery details. Fields marked * are required.'),
    (151,  'Fakturační adresa',                      'Billing address'),
    (152,  'Způsob dodání:',                         'Delivery:'),
    (153,  'Poštou',                                 'By post'),
    (154,  'Osobní odběr',                           'Collect in person'),
    (155,  'Při osobním odběru neplatíte poštovné.', 'No postage is charged when you collect in person.'),
    (156,  'Způsob platby:',                         'Payment:'),
    (157,  'Dobírkou',                               'Cash on delivery'),
    (158,  'Bankovním převodem',                     'Bank transfer'),
    (160,  'Objednávku odešlete tlačítkem níže.',    'Press the button below to send your order.'),
    (161,  'Odeslat objednávku',                     'Send order'),
    (162,  'Objednávka registrovaného zákazníka',    'Order as a registered customer'),
    (163,  'Zapomněli jste heslo?',                  'Forgot your password?'),
    (193,  'Vaše heslo:',                            'Your password:'),
    -- Order mail texts
    (3000, 'Potvrzení objednávky',                   'Order confirmation'),
    (3001, 'Děkujeme za Vaši objednávku, brzy Vás budeme kontaktovat.',
           'Thank you for your order, we will contact you soon.'),
    -- Section names and descriptions (article_sekce.idtexty / popis)
    (501,  'Káva',                                   'Coffee'),
    (502,  'Čerstvě pražená zrnková káva z celého světa.',
           'Freshly roasted whole-bean coffee from all over the world.'),
    (503,  'Čaj',                                    'Tea'),
    (504,  'Sypané čaje zelené, černé i ovocné.',    'Loose-leaf green, black and fruit teas.'),
    (505,  'Příslušenství',                          'Accessories'),
    (506,  'Mlýnky, konvice a vše pro přípravu kávy a čaje.',
           'Grinders, teapots and everything for making coffee and tea.')
) AS t (id, cz, en)
CROSS JOIN (VALUES (1), (2)) AS l (language);

INSERT INTO dbo.article_sekce (id, idtexty, idlanguage, popis, poradi) VALUES
    (1, 501, 1, 502, 1), (1, 501, 2, 502, 1),
    (2, 503, 1, 504, 2), (2, 503, 2, 504, 2),
    (3, 505, 1, 506, 3), (3, 505, 2, 506, 3);

-- Articles: the same id, section, prices and image in both languages.
INSERT INTO dbo.article (id, language, name, popis, cena, cenavip, dph, jednotka, sekce, image)
SELECT a.id, l.language,
       CASE l.language WHEN 1 THEN a.name_cz ELSE a.name_en END,
       CASE l.language WHEN 1 THEN a.popis_cz ELSE a.popis_en END,
       a.cena, a.cenavip, 21,
       CASE l.language WHEN 1 THEN 'ks' ELSE 'pcs' END,
       a.sekce, a.image
FROM (VALUES
    (1, 1, 'Espresso Brazílie Santos 250 g', 'Espresso Brazil Santos 250 g',
        'Zrnková káva na espresso, jemná s oříškovou chutí.',
        'Whole-bean coffee for espresso, mild and nutty.',
        189.00, 169.00, 'ImagesData\a1.jpg'),
    (2, 1, 'Káva Etiopie Yirgacheffe 250 g', 'Ethiopia Yirgacheffe Coffee 250 g',
        'Výběrová káva s květinovou vůní, vhodná na ESPRESSO i filtr.',
        'Speciality coffee with a floral aroma, good for ESPRESSO and filter.',
        249.00, 225.00, 'ImagesData\a2.jpg'),
    (3, 1, 'Káva bez kofeinu Kolumbie 250 g', 'Decaf Coffee Colombia 250 g',
        'Kolumbijská káva zbavená kofeinu, plná chuť i večer.',
        'Colombian coffee without caffeine, full taste even in the evening.',
        199.00, 179.00, 'ImagesData\a3.jpg'),
    (4, 2, 'Zelený čaj Sencha 100 g', 'Green Tea Sencha 100 g',
        'Japonský zelený čaj se svěží trávovou chutí.',
        'Japanese green tea with a fresh grassy taste.',
        129.00, 115.00, 'ImagesData\a4.jpg'),
    (5, 2, 'Černý čaj Assam 100 g', 'Black Tea Assam 100 g',
        'Silný indický černý čaj, výborný s mlékem.',
        'Strong Indian black tea, excellent with milk.',
        99.00, 89.00, 'ImagesData\a5.jpg'),
    (6, 2, 'Ovocný čaj Lesní plody 100 g', 'Fruit Tea Forest Berries 100 g',
        'Směs sušeného ovoce bez kofeinu.',
        'A caffeine-free blend of dried fruit.',
        79.50, 69.50, 'ImagesData\a6.jpg'),
    (7, 3, 'Ruční mlýnek na kávu', 'Manual Coffee Grinder',
        'Keramické mlecí kameny, nastavitelná hrubost mletí.',
        'Ceramic burrs, adjustable grind size.',
        890.00, 799.00, 'ImagesData\a7.jpg'),
    (8, 3, 'Skleněná konvice 0,8 l', 'Glass Teapot 0.8 l',
        'Konvice se sítkem na sypaný Čaj.',
        'Teapot with a strainer for loose TEA.',
        450.00, 399.00, 'ImagesData\a8.jpg')
) AS a (id, sekce, name_cz, name_en, popis_cz, popis_en, cena, cenavip, image)
CROSS JOIN (VALUES (1), (2)) AS l (language);

INSERT INTO dbo.staty (id, nazev) VALUES
    (1, 'Česká republika'),
    (2, 'Slovensko'),
    (3, 'Německo'),
    (4, 'Rakousko'),
    (5, 'Polsko');

INSERT INTO dbo.inzerce_textova (obsah, datumvlozeni, datunmexpirace) VALUES
    ('Doprava zdarma při nákupu nad 1 000 Kč. / Free delivery on orders over CZK 1,000.',
     '2024-01-02 09:00', '2030-12-31 23:59'),
    ('Nový ruční mlýnek za zaváděcí cenu. / Our new manual grinder at an introductory price.',
     '2024-02-15 10:30', '2030-12-31 23:59'),
    ('Kurz přípravy espressa každou sobotu v Praze. / Espresso course every Saturday in Prague.',
     '2024-03-01 08:00', '2030-06-30 23:59');

INSERT INTO dbo.kontakt (language, body) VALUES
    (1, 'Kávový koutek s.r.o.<br />Vinohradská 1234/56, 120 00 Praha 2<br />'
        || 'Telefon: +420 222 123 456 (po–pá 9–17 h)<br />E-mail: info@kavovy-koutek.example<br />'
        || 'IČO: 12345678, DIČ: CZ12345678'),
    (2, 'Coffee Corner Ltd. (Kávový koutek s.r.o.)<br />Vinohradská 1234/56, 120 00 Prague 2, Czech Republic<br />'
        || 'Phone: +420 222 123 456 (Mon–Fri 9 am–5 pm)<br />E-mail: info@kavovy-koutek.example<br />'
        || 'Company ID: 12345678, VAT number: CZ12345678');

-- The administrator (typ 666) and a VIP customer, passwords admin and vip; pwd holds what
-- Eshop.App_Code.Heslo.Hash makes of the login name and password.
INSERT INTO dbo.users (id, titul, firstname, middlename, lastname, firma, email, tel, pohlavi, typ,
                       ulice, cp, mesto, psc, stat, fafirma, faulice, facp, famesto, fapsc, fastat,
                       faico, fadic, zasilatnovinky, edoba, loginname, pwd, sleva, vip) VALUES
    (1, '', 'Petr', '', 'Správce', 'Kávový koutek s.r.o.', 'admin@kavovy-koutek.example',
        '+420 222 123 456', 'male', 666,
        'Vinohradská', '1234/56', 'Praha', '12000', 1,
        'Kávový koutek s.r.o.', 'Vinohradská', '1234/56', 'Praha', '12000', 1,
        '12345678', 'CZ12345678', false, '0', 'admin', 'TYBO9BzOGvnJPvO7gMOusSBu+KfNIfRmXcBUqh8MNvA=', 0, false),
    (2, 'Ing.', 'Jana', '', 'Nováková', '', 'jana.novakova@example.cz',
        '+420 603 111 222', 'female', 0,
        'Masarykova', '12', 'Brno', '60200', 1,
        '', 'Masarykova', '12', 'Brno', '60200', 1,
        '', '', true, '0', 'vip', 'KmKrYJjWi/oYZOthxq7/WapBYG6c+Yd4VWZmSb2vjk4=', 5, true);
SELECT setval(pg_get_serial_sequence('dbo.users', 'id'), (SELECT max(id) FROM dbo.users));

-- Orders already sent (state 2), so the best sellers have something to show:
-- pieces sold: article 1: 6, 4: 4, 7: 3, 5: 2 (four articles, so the fifth place of the
-- best sellers goes to whatever is sold next).
INSERT INTO dbo.orders (id, iduser, session, state, typdoruceni, zpusobplatby, titul, userfirstname,
                        userlastname, firma, ulice, cp, mesto, psc, stat, tel, email, fafirma,
                        faulice, facp, famesto, fapsc, fastat, faico, fadic) VALUES
    (1, 2, 'seed-session-1', 2, 1, 1, 'Ing.', 'Jana', 'Nováková', '', 'Masarykova', '12', 'Brno',
        '60200', 1, '+420 603 111 222', 'jana.novakova@example.cz', '', 'Masarykova', '12', 'Brno',
        '60200', 1, '', ''),
    (2, 0, 'seed-session-2', 2, 0, 3, '', 'Tomáš', 'Dvořák', '', 'Palackého', '7', 'Olomouc',
        '77900', 1, '+420 731 555 666', 'tomas.dvorak@example.cz', '', 'Palackého', '7', 'Olomouc',
        '77900', 1, '', ''),
    (3, 2, 'seed-session-3', 2, 1, 3, 'Ing.', 'Jana', 'Nováková', '', 'Masarykova', '12', 'Brno',
        '60200', 1, '+420 603 111 222', 'jana.novakova@example.cz', '', 'Masarykova', '12', 'Brno',
        '60200', 1, '', '');
SELECT setval(pg_get_serial_sequence('dbo.orders', 'id'), (SELECT max(id) FROM dbo.orders));

INSERT INTO dbo.order_items (idorder, idarticle, pocet) VALUES
    (1, 1, 3), (1, 4, 2), (1, 5, 1),
    (2, 1, 2), (2, 7, 2), (2, 5, 1),
    (3, 1, 1), (3, 4, 2), (3, 7, 1);
