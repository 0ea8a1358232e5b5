-- PostgreSQL schema of the back office: every table the data layer reads or writes.
-- Dates are timestamp; money, units, NAVs and rates are numeric.

DROP SCHEMA IF EXISTS public CASCADE;
CREATE SCHEMA public;

CREATE TABLE amc (
    amcid serial PRIMARY KEY,
    amcname text NOT NULL
);

CREATE TABLE fund (
    fundid serial PRIMARY KEY,
    amcid int REFERENCES amc,
    fundname text NOT NULL,
    fundcateid int,
    fundclasid int,
    minamount numeric,
    isactive boolean NOT NULL DEFAULT true,
    benchid int
);

CREATE TABLE holiday (
    holiid serial PRIMARY KEY,
    holidate timestamp NOT NULL,
    holiname text,
    fundid int
);

CREATE TABLE nav (
    fundid int NOT NULL,
    navdate timestamp NOT NULL,
    nav numeric NOT NULL,
    PRIMARY KEY (fundid, navdate)
);

CREATE TABLE letterhead (
    lettheadid serial PRIMARY KEY,
    lettheadname text NOT NULL,
    address text,
    phone text,
    email text
);

CREATE TABLE forms (
    formid serial PRIMARY KEY,
    formname text NOT NULL,
    amcid int,
    formpath text
);

CREATE TABLE salechannel (
    salechanid serial PRIMARY KEY,
    channame text NOT NULL,
    chanshorname text,
    tdsperc numeric DEFAULT 0
);

CREATE TABLE folio (
    foliid serial PRIMARY KEY,
    folinumb text NOT NULL,
    amcid int REFERENCES amc,
    investorname text,
    salechanid int REFERENCES salechannel,
    iscorp boolean NOT NULL DEFAULT false,
    grouid int,
    email text
);

-- isinward: the type adds units to the folio (purchase, reinvestment, switch or transfer in).
CREATE TABLE trantype (
    trantypeid int PRIMARY KEY,
    trantypename text NOT NULL,
    isinward boolean NOT NULL
);

INSERT INTO trantype (trantypeid, trantypename, isinward) VALUES
    (1, 'Purchase', true),
    (2, 'Redemption', false),
    (3, 'Switch In', true),
    (4, 'Dividend Payout', true),
    (5, 'Switch Out', false),
    (6, 'SIP', true),
    (7, 'STP In', true),
    (8, 'STP Out', false),
    (11, 'Dividend Growth', true),
    (15, 'Dividend Sweep', true);

CREATE TABLE mftransaction (
    tranid serial PRIMARY KEY,
    foliid int NOT NULL,
    fundid int NOT NULL,
    trantypeid int NOT NULL REFERENCES trantype,
    trandate timestamp NOT NULL,
    amount numeric NOT NULL DEFAULT 0,
    units numeric NOT NULL DEFAULT 0,
    nav numeric,
    salechanid int,
    tranloadamou numeric DEFAULT 0,
    brokfrom int,
    brokfromid int,
    diviopti smallint,
    sweefundid int,
    nettnav numeric,
    remarks text,
    sipid int,
    stpid int,
    duedate timestamp
);

-- Brokerage rates: upfront (istrail false, slabs by amount) and trail (slabs by holding days).
-- An empty trantypeid, salechanid, brokfrom or brokfromid applies to all.
CREATE TABLE brokeragerate (
    brokrateid serial PRIMARY KEY,
    fundid int NOT NULL,
    istrail boolean NOT NULL DEFAULT false,
    trantypeid int,
    salechanid int,
    brokfrom int,
    brokfromid int,
    effedate timestamp NOT NULL,
    minamount numeric,
    maxamount numeric,
    mindays int,
    maxdays int,
    brokrate numeric NOT NULL,
    calcon smallint
);

CREATE TABLE specialbrokerage (
    specbrokid serial PRIMARY KEY,
    amcid int,
    fundid int,
    salechanid int,
    fromdate timestamp,
    todate timestamp,
    brokrate numeric
);

-- Upfront brokerage payable to a sales channel on a transaction.
CREATE TABLE upfrontpayable (
    upfrpayaid serial PRIMARY KEY,
    tranid int NOT NULL REFERENCES mftransaction,
    salechanid int,
    brokrate numeric,
    brokamount numeric,
    paiddate timestamp
);

-- Upfront brokerage receivable from the AMC on a transaction: rate offered, calculation basis
-- (1 gross, 2 net of load), amount billed, amount credited and their difference.
CREATE TABLE upfrontreceivable (
    upfrreceid serial PRIMARY KEY,
    tranid int NOT NULL REFERENCES mftransaction,
    brokrateoffe numeric,
    calcon smallint,
    brokbillamou numeric,
    brokcredamou numeric,
    brokdiff numeric
);

CREATE TABLE trailpayable (
    traipayaid serial PRIMARY KEY,
    amcid int,
    fundid int,
    foliid int,
    salechanid int,
    fromdate timestamp,
    todate timestamp,
    trailamount numeric,
    paiddate timestamp
);

CREATE TABLE trailreceivable (
    trairecid serial PRIMARY KEY,
    amcid int,
    fundid int,
    foliid int,
    fromdate timestamp,
    todate timestamp,
    trailamount numeric,
    receamount numeric
);

CREATE TABLE clientnominee (
    nomiid serial PRIMARY KEY,
    foliid int NOT NULL,
    nominame text NOT NULL,
    relation text,
    percentage numeric
);

-- A dividend declared by a fund: per-unit amounts (Amount when no individual or corporate rate)
-- and the ex-dividend NAV and date once known.
CREATE TABLE dividend (
    diviid serial PRIMARY KEY,
    fundid int NOT NULL REFERENCES fund,
    recorddate timestamp NOT NULL,
    amount numeric NOT NULL DEFAULT 0,
    indidiviamount numeric,
    corpdiviamount numeric,
    exdivnav numeric,
    exdivnavdate timestamp
);

-- Securities transaction tax rates by kind (1 = dividend) from their effective date.
CREATE TABLE stt (
    sttid serial PRIMARY KEY,
    stttype int NOT NULL,
    effedate timestamp NOT NULL,
    sttrate numeric NOT NULL
);

CREATE TABLE profitlosssetting (
    plsetid serial PRIMARY KEY,
    grouid int,
    fundid int,
    foliid int,
    profitperc numeric,
    lossperc numeric
);

-- Systematic plans: an instalment of the amount falls due on instday of every month from
-- startdate to enddate (open-ended when empty). A transfer plan moves it from one fund to another.
CREATE TABLE sipmaster (
    sipid serial PRIMARY KEY,
    foliid int NOT NULL,
    fundid int NOT NULL,
    amount numeric NOT NULL,
    instday int NOT NULL,
    startdate timestamp NOT NULL,
    enddate timestamp
);

CREATE TABLE stpmaster (
    stpid serial PRIMARY KEY,
    foliid int NOT NULL,
    fromfundid int NOT NULL,
    tofundid int NOT NULL,
    amount numeric NOT NULL,
    instday int NOT NULL,
    startdate timestamp NOT NULL,
    enddate timestamp
);

CREATE TABLE reversal (
    reveid serial PRIMARY KEY,
    tranid int NOT NULL REFERENCES mftransaction,
    revedate timestamp NOT NULL,
    reason text
);

CREATE TABLE autotranpendinglog (
    logid serial PRIMARY KEY,
    sipid int,
    stpid int,
    foliid int,
    fundid int,
    duedate timestamp,
    reason text,
    resolved boolean NOT NULL DEFAULT false
);

CREATE TABLE pendingimportlog (
    logid serial PRIMARY KEY,
    impotype text,
    filename text,
    recordtext text,
    reason text,
    logdate timestamp,
    resolved boolean NOT NULL DEFAULT false
);

CREATE TABLE importlog (
    impologid serial PRIMARY KEY,
    impotype text NOT NULL,
    dbname text NOT NULL,
    filename text,
    impodate timestamp,
    records int,
    status text
);

CREATE TABLE foliokyc (
    kycid serial PRIMARY KEY,
    foliid int NOT NULL,
    pan text,
    kycstatus text,
    kycdate timestamp
);

CREATE TABLE foliogoal (
    foligoalid serial PRIMARY KEY,
    foliid int NOT NULL,
    goalname text NOT NULL,
    targetamount numeric,
    targetdate timestamp
);

CREATE TABLE benchmark (
    benchid serial PRIMARY KEY,
    benchname text NOT NULL
);

CREATE TABLE benchmarkvalue (
    benchid int NOT NULL REFERENCES benchmark,
    valuedate timestamp NOT NULL,
    value numeric NOT NULL,
    PRIMARY KEY (benchid, valuedate)
);

-- A fund's stored return in percent over the months before perfdate.
CREATE TABLE fundperformance (
    fundid int NOT NULL,
    perfdate timestamp NOT NULL,
    months int NOT NULL,
    returnperc numeric,
    PRIMARY KEY (fundid, perfdate, months)
);

CREATE TABLE insurer (
    insuid serial PRIMARY KEY,
    insuname text NOT NULL
);

-- An insurance product with its features, benefits, terms, boundary conditions and other
-- charges; premium modes in modeallo: Y, H, Q, M, S.
CREATE TABLE product (
    prodid serial PRIMARY KEY,
    prodcode text NOT NULL,
    prodname text NOT NULL,
    insuid int REFERENCES insurer,
    stardate timestamp,
    effedate timestamp,
    brocname text,
    ishealthplan boolean NOT NULL DEFAULT false,
    isulipplan boolean NOT NULL DEFAULT false,
    plantype text,
    hospitalcash text,
    roomrent text,
    deathbenefit text,
    maturitybenefit text,
    freelookperiod text,
    graceperiod text,
    miniage int,
    maxiage int,
    minimatuage int,
    maximatuage int,
    vestage int,
    minisum numeric,
    maxisum numeric,
    miniterm int,
    maxiterm int,
    minippt int,
    maxippt int,
    miniprem numeric,
    maxiprem numeric,
    modeallo text,
    medirequ text,
    guarchar text,
    surrchar text,
    miscchar text
);

CREATE TABLE rider (
    rideid serial PRIMARY KEY,
    prodid int NOT NULL REFERENCES product,
    ridename text NOT NULL
);

CREATE TABLE fundmanagementcharge (
    fmcid serial PRIMARY KEY,
    prodid int NOT NULL REFERENCES product,
    fundshorname text NOT NULL,
    charges numeric
);

-- unit: P percent, R rupees.
CREATE TABLE premiumallocationcharge (
    pacid serial PRIMARY KEY,
    prodid int NOT NULL REFERENCES product,
    termfrom int,
    termto int,
    pptfrom int,
    pptto int,
    premfrom bigint,
    premto bigint,
    paymmode text,
    poliyearfrom int,
    poliyearto int,
    allochar numeric,
    unit text
);

-- Units: P percent, R rupees, L lakh rupees; incrmode: P policy, F financial, C calendar year.
CREATE TABLE policyadmincharge (
    padcid serial PRIMARY KEY,
    prodid int NOT NULL REFERENCES product,
    termfrom int,
    termto int,
    pptfrom int,
    pptto int,
    sumfrom bigint,
    sumto bigint,
    premfrom bigint,
    premto bigint,
    initcharfrommont int,
    initchartomont int,
    paymmode text,
    initchar numeric,
    initcharunit text,
    incrrate numeric,
    incrunit text,
    incrmode text,
    notexceto bigint
);

CREATE TABLE policy (
    poliid serial PRIMARY KEY,
    polinumb text NOT NULL,
    prodid int REFERENCES product,
    custname text,
    suminsured numeric,
    premium numeric,
    paymmode text,
    commdate timestamp,
    fupdate timestamp
);

CREATE TABLE premiumschedule (
    schedid serial PRIMARY KEY,
    poliid int NOT NULL REFERENCES policy,
    duedate timestamp NOT NULL,
    premium numeric NOT NULL,
    paid boolean NOT NULL DEFAULT false
);

CREATE TABLE branch (
    branid serial PRIMARY KEY,
    branname text NOT NULL
);

CREATE TABLE servremark (
    remaid serial PRIMARY KEY,
    remark text NOT NULL
);

-- A service request; refcode is numbered per branch and request type.
CREATE TABLE servicerequest (
    servrequid serial PRIMARY KEY,
    refcode text,
    branch text,
    requtype text,
    status text,
    custname text,
    foliid int,
    rmid int,
    requdate timestamp,
    duedate timestamp,
    closdate timestamp,
    docupending boolean NOT NULL DEFAULT false,
    remarks text
);

-- Request types with their turnaround (SLA) in days, and the documents each SLA asks for.
CREATE TABLE requesttype (
    requtypeid serial PRIMARY KEY,
    requtypename text NOT NULL,
    servrequslaid text,
    sladays int
);

CREATE TABLE servrequdoc (
    docuid serial PRIMARY KEY,
    servrequslaid text NOT NULL,
    docuname text NOT NULL,
    mandatory boolean NOT NULL DEFAULT true
);

CREATE TABLE inwardregister (
    inwaid serial PRIMARY KEY,
    inwadate timestamp,
    branch text,
    sendertype text,
    sendername text,
    subject text
);

CREATE TABLE outwardregister (
    outwid serial PRIMARY KEY,
    outwdate timestamp,
    branch text,
    recetype text,
    recename text,
    subject text
);

-- A customer's holding of an asset class (MF, Insurance, Equity …) as shown on the active list.
CREATE TABLE activecustomer (
    actcustid serial PRIMARY KEY,
    membid text NOT NULL,
    custtype text,
    custname text,
    branch text,
    rmid int,
    assetclass text,
    email text,
    phone text
);

-- A relationship manager's activity with a customer; status 0 is open.
CREATE TABLE relactivity (
    relactid serial PRIMARY KEY,
    rmid int,
    custname text,
    activity text,
    actidate timestamp,
    status int NOT NULL DEFAULT 0,
    remarks text
);

-- A transaction application; appcode is numbered per branch and application type.
CREATE TABLE tranapplication (
    appid serial PRIMARY KEY,
    appcode text,
    branch text,
    apptype text,
    foliid int,
    fundid int,
    amount numeric,
    appdate timestamp,
    status text
);
