-- Demo rows. Sign-in is not rebuilt: the live blocks stand in for signed-in users.
INSERT INTO ZZLIVEBLOCK VALUES ('admin-block', 'ADMIN', 'EN'), ('guest-block', 'GUEST', 'EN');
INSERT INTO ZZDOCSRIGHT VALUES
	('UID02186A', 'ADMIN', 'ACCESS'), ('UID02186A', 'ADMIN', 'ADDNEW'), ('UID02186A', 'ADMIN', 'UPDATE'),
	('UID02186A', 'ADMIN', 'DELETE'), ('UID02186A', 'ADMIN', 'SECURITY_CODE'), ('UID02186A', 'GUEST', 'ACCESS');
INSERT INTO ZZDATAAUTH (LOGON_ID, TABLE_NAME, SECURITY_CODE1, SECURITY_RIGHT) VALUES ('ADMIN', 'ZNCSSTBM', 'HQ', 50), ('GUEST', 'ZNCSSTBM', 'HQ', 10);
INSERT INTO ZZSETTING VALUES ('', 'ZZOrderByAsc', 'YES'), ('', 'ZZLOOKUP_ANY_COLUMN', 'YES');
INSERT INTO ZZDEFAULT VALUES ('UID02186A', 'THEME_CODE', 'COLOR'), ('UID02186A', 'CLASS_NAME', ''), ('UID02186A', 'CLASS_RMKS', ''),
	('UID02186A', 'Attribute_NAME', 'RGB'), ('UID02186A', 'Attribute_DATA', '');
INSERT INTO ZZUSQL VALUES ('QID02186A', 'SELECT ZNCSSTBM.THEME_CODE, ZNCSSTBM.CLASS_NAME, ZNCSSTBM.Attribute_NAME, ZNCSSTBM.Attribute_DATA FROM ZNCSSTBM ORDER BY ZNCSSTBM.THEME_CODE, ZNCSSTBM.CLASS_NAME, ZNCSSTBM.Attribute_NAME');
INSERT INTO ZZTAB VALUES ('UID02186A', 'UID02186A', 'lbl_tab_UID02186A', 1);
INSERT INTO ZZBTNS VALUES
	('BASIC', 'FIRST', 'BASIC', 'lbl_btn_FIRST', 'RETRIEVE:FIRST', 'VIEW', '', 1),
	('BASIC', 'PREV', 'BASIC', 'lbl_btn_PREV', 'RETRIEVE:PREV', 'VIEW', '', 2),
	('BASIC', 'NEXT', 'BASIC', 'lbl_btn_NEXT', 'RETRIEVE:NEXT', 'VIEW', '', 3),
	('BASIC', 'LAST', 'BASIC', 'lbl_btn_LAST', 'RETRIEVE:LAST', 'VIEW', '', 4),
	('BASIC', 'NEW', 'BASIC', 'lbl_btn_NEW', 'DEFAULT', 'ADDNEW', '', 5),
	('BASIC', 'EDIT', 'BASIC', 'lbl_btn_EDIT', 'USERDEF:EDIT:', 'UPDATE', 'Verified', 6),
	('BASIC', 'SAVE', 'BASIC', 'lbl_btn_SAVE', 'SAVE', 'VIEW', '', 7),
	('BASIC', 'DELETE', 'BASIC', 'lbl_btn_DELETE', 'DELETE', 'VIEW', 'Verified', 8),
	('BASIC', 'CANCEL', 'BASIC', 'lbl_btn_CANCEL', 'RETRIEVE:CANCEL', 'VIEW', '', 9);
INSERT INTO ZZCDF VALUES
	('UID02186A', 'NOTE', 'C', 'Note', 'lbl_CDF_NOTE', 40, 0, 'ADDNEW,UPDATE', 'YES', 106500),
	('UID02186A', 'QTY', 'N', 'Quantity', '', 8, 2, 'ADDNEW,UPDATE', 'YES', 106600);
INSERT INTO ZZDEPEND VALUES ('UID02186A', 'Txt_ZNCSSTBM_CLASS_NAME', 'Txt_VARIABLE_CLASS_RMKS');

INSERT INTO ZULABELM VALUES
	('lbl_THEME_CODE', 'EN', 'Theme'), ('lbl_CLASS_NAME', 'EN', 'Class'), ('lbl_CLASS_RMKS', 'EN', 'Class remarks'),
	('lbl_Attribute_NAME', 'EN', 'Attribute'), ('lbl_Attribute_DATA', 'EN', 'Data'), ('lbl_ZZLOOKUP_ANY_COLUMN', 'EN', 'Any column'),
	('lbl_USECURITY_CODE1', 'EN', 'Security code 1'), ('lbl_USECURITY_CODE2', 'EN', 'Security code 2'), ('lbl_USECURITY_CODE3', 'EN', 'Security code 3'),
	('lbl_USECURITY_CODE4', 'EN', 'Security code 4'), ('lbl_USECURITY_CODE5', 'EN', 'Security code 5'), ('lbl_USECURITY_CODE6', 'EN', 'Security code 6'),
	('lbl_USECURITY_RIGHT', 'EN', 'Security right'), ('lbl_USTAGE_CODE', 'EN', 'Stage'), ('lbl_UZADD_DATE', 'EN', 'Added on'),
	('lbl_UZADD_USER', 'EN', 'Added by'), ('lbl_UZCHG_DATE', 'EN', 'Changed on'), ('lbl_UZCHG_USER', 'EN', 'Changed by'),
	('lbl_UXDIR_CODE', 'EN', 'Directory'), ('lbl_XUID_CODE', 'EN', 'Screen'), ('lbl_CDF_NOTE', 'EN', 'Note'),
	('lbl_tab_UID02186A', 'EN', 'Attributes'), ('lbl_btn_FIRST', 'EN', 'First'), ('lbl_btn_PREV', 'EN', 'Prev'),
	('lbl_btn_NEXT', 'EN', 'Next'), ('lbl_btn_LAST', 'EN', 'Last'), ('lbl_btn_NEW', 'EN', 'New'), ('lbl_btn_EDIT', 'EN', 'Edit'),
	('lbl_btn_SAVE', 'EN', 'Save'), ('lbl_btn_DELETE', 'EN', 'Delete'), ('lbl_btn_CANCEL', 'EN', 'Cancel'),
	('lbl_BLUE', 'EN', 'Primary blue'), ('lbl_RED', 'EN', 'Primary red'), ('lbl_LARGE', 'EN', 'Large size');

INSERT INTO ZNCSSTBM (THEME_CODE, CLASS_NAME, Attribute_NAME, Attribute_DATA, ZADD_DATE, ZADD_USER, ZSECURITY_CODE1, ZSECURITY_RIGHT) VALUES
	('COLOR', 'BLACK', 'RGB', '#000000', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'BLUE', 'RGB', '#0000FF', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'BROWN', 'RGB', '#A52A2A', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'CYAN', 'RGB', '#00FFFF', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'GRAY', 'RGB', '#808080', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'GREEN', 'RGB', '#00FF00', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'MAGENTA', 'RGB', '#FF00FF', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'ORANGE', 'RGB', '#FFA500', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'PINK', 'RGB', '#FFC0CB', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'PURPLE', 'RGB', '#800080', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'RED', 'RGB', '#FF0000', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'SILVER', 'RGB', '#C0C0C0', now(), 'ADMIN', 'HQ', 90),
	('COLOR', 'WHITE', 'RGB', '#FFFFFF', now(), 'ADMIN', 'HQ', 50),
	('COLOR', 'YELLOW', 'RGB', '#FFFF00', now(), 'ADMIN', 'HQ', 50),
	('SIZE', 'LARGE', 'CM', '120', now(), 'ADMIN', 'HQ', 50),
	('SIZE', 'MEDIUM', 'CM', '100', now(), 'ADMIN', 'HQ', 50),
	('SIZE', 'SMALL', 'CM', '80', now(), 'ADMIN', 'HQ', 50),
	('SIZE', 'XLARGE', 'CM', '140', now(), 'ADMIN', 'HQ', 50),
	('SIZE', 'XSMALL', 'CM', '60', now(), 'ADMIN', 'HQ', 50),
	('SIZE', 'HUGE', 'CM', '200', now(), 'ADMIN', 'BR', 50);
