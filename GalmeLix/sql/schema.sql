-- GalmeLix's database schema, in PostgreSQL (the database behind the SQL Server stand-in, stubs/SqlServer).
-- The tables, functions and procedures GalmeLix's statements use, in their plainest working form.
-- Everything lives in schema dbo, the database's default schema, as on SQL Server.
-- SQL Server procedures that answer with output parameters are procedures here (OUT parameters);
-- those that answer with rows are set-returning functions.

CREATE SCHEMA dbo;
SET search_path = dbo;
-- Text compares without case, as under SQL Server's Latin1_General_CI_AS.
CREATE COLLATION ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
DO $$ BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = dbo', current_database()); END $$;

CREATE TABLE dealers (
	truedealerid int PRIMARY KEY,
	dealerid varchar(5) COLLATE ci NOT NULL UNIQUE,
	name text COLLATE ci NOT NULL,
	parentdealerid int REFERENCES dealers (truedealerid)
);

CREATE TABLE Employees (
	EmployeeID serial PRIMARY KEY,
	DealerId varchar(5) COLLATE ci NOT NULL,
	FirstName text COLLATE ci,
	LastName text COLLATE ci,
	Signature text COLLATE ci,
	CallSystemID text COLLATE ci,
	AuthorizingManagerID int NOT NULL DEFAULT 0,
	LocationID int NOT NULL DEFAULT 0,
	RemoveDate timestamp
);

CREATE TABLE DealerOptions (
	DealerId int NOT NULL,
	OptionKey int NOT NULL,
	LocationId int,
	EmployeeId int,
	OptionValue text COLLATE ci
);

CREATE TABLE customers (
	customerid serial PRIMARY KEY,
	dealerid varchar(5) COLLATE ci NOT NULL,
	salesperson1id int,
	deskmanagerid int,
	locationid int,
	buyerfirstname text COLLATE ci,
	buyermiddleinitial text COLLATE ci,
	buyerlastname text COLLATE ci,
	buyermailingaddress text COLLATE ci,
	buyercity text COLLATE ci,
	buyerstate text COLLATE ci,
	buyerzip text COLLATE ci,
	buyerhomephone text COLLATE ci,
	buyeremailaddress text COLLATE ci,
	description text COLLATE ci,
	leadtype text COLLATE ci,
	source text COLLATE ci
);

CREATE TABLE newvehicles (
	vehicleid serial PRIMARY KEY,
	vin text COLLATE ci NOT NULL
);

CREATE TABLE servicevehicles (
	customerid int NOT NULL REFERENCES customers,
	vehicleid int NOT NULL REFERENCES newvehicles
);

CREATE TABLE purchases (
	purchaseid serial PRIMARY KEY,
	customerid int NOT NULL REFERENCES customers,
	vin text COLLATE ci NOT NULL
);

CREATE TABLE CallTransactions (
	CallTransactionID serial PRIMARY KEY,
	TransactionData text COLLATE ci,
	ReceivedDate timestamp NOT NULL DEFAULT now(),
	ImportStatus int NOT NULL DEFAULT 0,
	Ignore int NOT NULL DEFAULT 0,
	IgnoreReason text COLLATE ci,
	CustomerId int REFERENCES customers
);

-- A dealer account seen in a call; Enabled and the dealer's ids are set by hand once it is known.
CREATE TABLE CallDealerConfiguration (
	CallDealerConfigurationID serial PRIMARY KEY,
	DealerAccount text COLLATE ci NOT NULL,
	DealerName text COLLATE ci,
	Provider text COLLATE ci NOT NULL,
	RedirectPhoneNumber text COLLATE ci,
	Enabled int NOT NULL DEFAULT 0,
	DealerId varchar(5) COLLATE ci,
	LocationId int,
	DeskManagerId int,
	SalespersonId int
);

-- The dealer itself (position 1, level 1) and all dealers under it, depth first; -1: every tree from its top.
CREATE FUNCTION GetChildDealers(TopDealerId int) RETURNS TABLE ("position" int, level int, dealerid int) LANGUAGE sql AS $$
	WITH RECURSIVE t AS (
		SELECT d.truedealerid, 1 AS lvl, ARRAY[d.truedealerid] AS path FROM dealers d
		 WHERE d.truedealerid = $1 OR ($1 = -1 AND d.parentdealerid IS NULL)
		UNION ALL
		SELECT d.truedealerid, t.lvl + 1, t.path || d.truedealerid FROM dealers d JOIN t ON d.parentdealerid = t.truedealerid
	)
	SELECT (row_number() OVER (ORDER BY path))::int, lvl, truedealerid FROM t
$$;

-- The dealers above the dealer, from the top (position 1, level 1) down to the dealer itself.
CREATE FUNCTION GetParentDealers(OfDealerId int) RETURNS TABLE ("position" int, level int, dealerid int) LANGUAGE sql AS $$
	WITH RECURSIVE t AS (
		SELECT d.truedealerid, d.parentdealerid, 0 AS depth FROM dealers d WHERE d.truedealerid = $1
		UNION ALL
		SELECT d.truedealerid, d.parentdealerid, t.depth + 1 FROM dealers d JOIN t ON d.truedealerid = t.parentdealerid
	)
	SELECT (row_number() OVER (ORDER BY depth DESC))::int, (row_number() OVER (ORDER BY depth DESC))::int, truedealerid FROM t
$$;

-- The most specific option set: the employee's wins over the location's, which wins over the dealer's.
CREATE FUNCTION Options_GetDealerOption(DealerId int, OptionKey int, LocationId int, EmployeeId int) RETURNS text LANGUAGE sql AS $$
	SELECT o.OptionValue FROM DealerOptions o
	 WHERE o.DealerId = $1 AND o.OptionKey = $2 AND (o.LocationId IS NULL OR o.LocationId = $3) AND (o.EmployeeId IS NULL OR o.EmployeeId = $4)
	 ORDER BY o.EmployeeId IS NULL, o.LocationId IS NULL
	 LIMIT 1
$$;

CREATE PROCEDURE Options_SetDealerOption(OptionKey int, OptionValue text, DealerId int, EmployeeId int, LocationId int) LANGUAGE sql AS $$
	DELETE FROM DealerOptions o
	 WHERE o.DealerId = $3 AND o.OptionKey = $1 AND o.EmployeeId IS NOT DISTINCT FROM $4 AND o.LocationId IS NOT DISTINCT FROM $5;
	INSERT INTO DealerOptions (DealerId, OptionKey, LocationId, EmployeeId, OptionValue) VALUES ($3, $1, $5, $4, $2);
$$;

-- The enabled configuration of a dealer account; one for the redirect number ahead of one for any number.
-- No match gives '' and 0s.
CREATE PROCEDURE Leads_GetCallConfiguration(Provider text, DealerAccount text, DealerName text, ServicePhone text, RedirectPhone text,
	OUT DealerId text, OUT LocationId int, OUT DeskManagerId int, OUT SalespersonId int) LANGUAGE plpgsql AS $$
BEGIN
	SELECT c.DealerId, c.LocationId, c.DeskManagerId, c.SalespersonId INTO DealerId, LocationId, DeskManagerId, SalespersonId
	  FROM CallDealerConfiguration c
	 WHERE c.Enabled = 1 AND c.DealerAccount = $2 AND c.Provider = $1 AND c.DealerName = $3
	   AND (c.RedirectPhoneNumber IS NULL OR c.RedirectPhoneNumber = $5)
	 ORDER BY c.RedirectPhoneNumber DESC NULLS LAST
	 LIMIT 1;
	DealerId := coalesce(DealerId, '');
	LocationId := coalesce(LocationId, 0);
	DeskManagerId := coalesce(DeskManagerId, 0);
	SalespersonId := coalesce(SalespersonId, 0);
END
$$;

-- Adds the caller as a customer of the dealer (an id not set, 0 or -1, falls back to the dealer's default)
-- and marks the call imported with the new customer id.
CREATE PROCEDURE Customer_AddNewCall(DealerID text, dealerAccount text, dealerName text, salespersonID int, defaultSalespersonID int,
	UserID text, SalespersonFirstName text, SalespersonLastName text, DeskManagerID int, defaultDeskManagerID int,
	LocationID int, defaultLocationID int, CallTransactionID int, callBeginTime text, callEndTime text, callDuration text,
	callEvent text, callServiceLabel text, callNumber text, callForwardNumber text, callURL text, BuyerPhone text,
	BuyerFirstName text, BuyerMiddleInitial text, BuyerLastName text, BuyerFullName text, BuyerMailingAddress text,
	BuyerCity text, BuyerState text, BuyerZip text, Comments text, LeadType text, Source text, INOUT CustomerId int) LANGUAGE plpgsql AS $$
#variable_conflict use_variable
BEGIN
	INSERT INTO customers (dealerid, salesperson1id, deskmanagerid, locationid, buyerfirstname, buyermiddleinitial, buyerlastname,
		buyermailingaddress, buyercity, buyerstate, buyerzip, buyerhomephone, description, leadtype, source)
	VALUES (DealerID, CASE WHEN salespersonID > 0 THEN salespersonID ELSE defaultSalespersonID END,
		CASE WHEN DeskManagerID > 0 THEN DeskManagerID ELSE defaultDeskManagerID END,
		CASE WHEN LocationID > 0 THEN LocationID ELSE defaultLocationID END,
		BuyerFirstName, BuyerMiddleInitial, BuyerLastName, BuyerMailingAddress, BuyerCity, BuyerState, BuyerZip, BuyerPhone,
		Comments, LeadType, Source)
	RETURNING customers.customerid INTO CustomerId;
	UPDATE CallTransactions t SET ImportStatus = 1, CustomerId = CustomerId WHERE t.CallTransactionID = CallTransactionID;
END
$$;

-- The dealer's customers with the same last name, mailing address or e-mail address.
CREATE FUNCTION Dealer_GetPossibleMatchesForCustomer(lastname text, firstname text, mailingaddress text, dealerid text, emailaddress text)
	RETURNS SETOF customers LANGUAGE sql AS $$
	SELECT * FROM customers c
	 WHERE c.dealerid = $4 AND (c.buyerlastname = $1 OR c.buyermailingaddress = $3 OR c.buyeremailaddress = $5)
	 ORDER BY c.customerid
$$;
