--
-- PostgreSQL database dump
--


-- Dumped from database version 15.20 (Debian 15.20-0+deb12u1)
-- Dumped by pg_dump version 15.20 (Debian 15.20-0+deb12u1)

SET statement_timeout = 0;
SET lock_timeout = 0;
SET idle_in_transaction_session_timeout = 0;
SET client_encoding = 'UTF8';
SET standard_conforming_strings = on;
SELECT pg_catalog.set_config('search_path', '', false);
SET check_function_bodies = false;
SET xmloption = content;
SET client_min_messages = warning;
SET row_security = off;

SET default_tablespace = '';

SET default_table_access_method = heap;

--
-- Name: accounts; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.accounts (
    guid character varying(32) NOT NULL,
    name character varying(2048) NOT NULL,
    account_type character varying(2048) NOT NULL,
    commodity_guid character varying(32),
    commodity_scu integer NOT NULL,
    non_std_scu integer NOT NULL,
    parent_guid character varying(32),
    code character varying(2048),
    description character varying(2048),
    hidden integer,
    placeholder integer
);


--
-- Name: billterms; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.billterms (
    guid character varying(32) NOT NULL,
    name character varying(2048) NOT NULL,
    description character varying(2048) NOT NULL,
    refcount integer NOT NULL,
    invisible integer NOT NULL,
    parent character varying(32),
    type character varying(2048) NOT NULL,
    duedays integer,
    discountdays integer,
    discount_num bigint,
    discount_denom bigint,
    cutoff integer
);


--
-- Name: books; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.books (
    guid character varying(32) NOT NULL,
    root_account_guid character varying(32) NOT NULL,
    root_template_guid character varying(32) NOT NULL
);


--
-- Name: budget_amounts; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.budget_amounts (
    id integer NOT NULL,
    budget_guid character varying(32) NOT NULL,
    account_guid character varying(32) NOT NULL,
    period_num integer NOT NULL,
    amount_num bigint NOT NULL,
    amount_denom bigint NOT NULL
);


--
-- Name: budget_amounts_id_seq; Type: SEQUENCE; Schema: public; Owner: -
--

CREATE SEQUENCE public.budget_amounts_id_seq
    AS integer
    START WITH 1
    INCREMENT BY 1
    NO MINVALUE
    NO MAXVALUE
    CACHE 1;


--
-- Name: budget_amounts_id_seq; Type: SEQUENCE OWNED BY; Schema: public; Owner: -
--

ALTER SEQUENCE public.budget_amounts_id_seq OWNED BY public.budget_amounts.id;


--
-- Name: budgets; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.budgets (
    guid character varying(32) NOT NULL,
    name character varying(2048) NOT NULL,
    description character varying(2048),
    num_periods integer NOT NULL
);


--
-- Name: commodities; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.commodities (
    guid character varying(32) NOT NULL,
    namespace character varying(2048) NOT NULL,
    mnemonic character varying(2048) NOT NULL,
    fullname character varying(2048),
    cusip character varying(2048),
    fraction integer NOT NULL,
    quote_flag integer NOT NULL,
    quote_source character varying(2048),
    quote_tz character varying(2048)
);


--
-- Name: customers; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.customers (
    guid character varying(32) NOT NULL,
    name character varying(2048) NOT NULL,
    id character varying(2048) NOT NULL,
    notes character varying(2048) NOT NULL,
    active integer NOT NULL,
    discount_num bigint NOT NULL,
    discount_denom bigint NOT NULL,
    credit_num bigint NOT NULL,
    credit_denom bigint NOT NULL,
    currency character varying(32) NOT NULL,
    tax_override integer NOT NULL,
    addr_name character varying(1024),
    addr_addr1 character varying(1024),
    addr_addr2 character varying(1024),
    addr_addr3 character varying(1024),
    addr_addr4 character varying(1024),
    addr_phone character varying(128),
    addr_fax character varying(128),
    addr_email character varying(256),
    shipaddr_name character varying(1024),
    shipaddr_addr1 character varying(1024),
    shipaddr_addr2 character varying(1024),
    shipaddr_addr3 character varying(1024),
    shipaddr_addr4 character varying(1024),
    shipaddr_phone character varying(128),
    shipaddr_fax character varying(128),
    shipaddr_email character varying(256),
    terms character varying(32),
    tax_included integer,
    taxtable character varying(32)
);


--
-- Name: employees; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.employees (
    guid character varying(32) NOT NULL,
    username character varying(2048) NOT NULL,
    id character varying(2048) NOT NULL,
    language character varying(2048) NOT NULL,
    acl character varying(2048) NOT NULL,
    active integer NOT NULL,
    currency character varying(32) NOT NULL,
    ccard_guid character varying(32),
    workday_num bigint NOT NULL,
    workday_denom bigint NOT NULL,
    rate_num bigint NOT NULL,
    rate_denom bigint NOT NULL,
    addr_name character varying(1024),
    addr_addr1 character varying(1024),
    addr_addr2 character varying(1024),
    addr_addr3 character varying(1024),
    addr_addr4 character varying(1024),
    addr_phone character varying(128),
    addr_fax character varying(128),
    addr_email character varying(256)
);


--
-- Name: entries; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.entries (
    guid character varying(32) NOT NULL,
    date timestamp without time zone NOT NULL,
    date_entered timestamp without time zone,
    description character varying(2048),
    action character varying(2048),
    notes character varying(2048),
    quantity_num bigint,
    quantity_denom bigint,
    i_acct character varying(32),
    i_price_num bigint,
    i_price_denom bigint,
    i_discount_num bigint,
    i_discount_denom bigint,
    invoice character varying(32),
    i_disc_type character varying(2048),
    i_disc_how character varying(2048),
    i_taxable integer,
    i_taxincluded integer,
    i_taxtable character varying(32),
    b_acct character varying(32),
    b_price_num bigint,
    b_price_denom bigint,
    bill character varying(32),
    b_taxable integer,
    b_taxincluded integer,
    b_taxtable character varying(32),
    b_paytype integer,
    billable integer,
    billto_type integer,
    billto_guid character varying(32),
    order_guid character varying(32)
);


--
-- Name: gnclock; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.gnclock (
    hostname character varying(255),
    pid integer
);


--
-- Name: invoices; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.invoices (
    guid character varying(32) NOT NULL,
    id character varying(2048) NOT NULL,
    date_opened timestamp without time zone,
    date_posted timestamp without time zone,
    notes character varying(2048) NOT NULL,
    active integer NOT NULL,
    currency character varying(32) NOT NULL,
    owner_type integer,
    owner_guid character varying(32),
    terms character varying(32),
    billing_id character varying(2048),
    post_txn character varying(32),
    post_lot character varying(32),
    post_acc character varying(32),
    billto_type integer,
    billto_guid character varying(32),
    charge_amt_num bigint,
    charge_amt_denom bigint
);


--
-- Name: jobs; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.jobs (
    guid character varying(32) NOT NULL,
    id character varying(2048) NOT NULL,
    name character varying(2048) NOT NULL,
    reference character varying(2048) NOT NULL,
    active integer NOT NULL,
    owner_type integer,
    owner_guid character varying(32)
);


--
-- Name: lots; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.lots (
    guid character varying(32) NOT NULL,
    account_guid character varying(32),
    is_closed integer NOT NULL
);


--
-- Name: orders; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.orders (
    guid character varying(32) NOT NULL,
    id character varying(2048) NOT NULL,
    notes character varying(2048) NOT NULL,
    reference character varying(2048) NOT NULL,
    active integer NOT NULL,
    date_opened timestamp without time zone NOT NULL,
    date_closed timestamp without time zone NOT NULL,
    owner_type integer NOT NULL,
    owner_guid character varying(32) NOT NULL
);


--
-- Name: prices; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.prices (
    guid character varying(32) NOT NULL,
    commodity_guid character varying(32) NOT NULL,
    currency_guid character varying(32) NOT NULL,
    date timestamp without time zone NOT NULL,
    source character varying(2048),
    type character varying(2048),
    value_num bigint NOT NULL,
    value_denom bigint NOT NULL
);


--
-- Name: recurrences; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.recurrences (
    id integer NOT NULL,
    obj_guid character varying(32) NOT NULL,
    recurrence_mult integer NOT NULL,
    recurrence_period_type character varying(2048) NOT NULL,
    recurrence_period_start date NOT NULL,
    recurrence_weekend_adjust character varying(2048) NOT NULL
);


--
-- Name: recurrences_id_seq; Type: SEQUENCE; Schema: public; Owner: -
--

CREATE SEQUENCE public.recurrences_id_seq
    AS integer
    START WITH 1
    INCREMENT BY 1
    NO MINVALUE
    NO MAXVALUE
    CACHE 1;


--
-- Name: recurrences_id_seq; Type: SEQUENCE OWNED BY; Schema: public; Owner: -
--

ALTER SEQUENCE public.recurrences_id_seq OWNED BY public.recurrences.id;


--
-- Name: schedxactions; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.schedxactions (
    guid character varying(32) NOT NULL,
    name character varying(2048),
    enabled integer NOT NULL,
    start_date date,
    end_date date,
    last_occur date,
    num_occur integer NOT NULL,
    rem_occur integer NOT NULL,
    auto_create integer NOT NULL,
    auto_notify integer NOT NULL,
    adv_creation integer NOT NULL,
    adv_notify integer NOT NULL,
    instance_count integer NOT NULL,
    template_act_guid character varying(32) NOT NULL
);


--
-- Name: slots; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.slots (
    id integer NOT NULL,
    obj_guid character varying(32) NOT NULL,
    name character varying(4096) NOT NULL,
    slot_type integer NOT NULL,
    int64_val bigint,
    string_val character varying(4096),
    double_val double precision,
    timespec_val timestamp without time zone,
    guid_val character varying(32),
    numeric_val_num bigint,
    numeric_val_denom bigint,
    gdate_val date
);


--
-- Name: slots_id_seq; Type: SEQUENCE; Schema: public; Owner: -
--

CREATE SEQUENCE public.slots_id_seq
    AS integer
    START WITH 1
    INCREMENT BY 1
    NO MINVALUE
    NO MAXVALUE
    CACHE 1;


--
-- Name: slots_id_seq; Type: SEQUENCE OWNED BY; Schema: public; Owner: -
--

ALTER SEQUENCE public.slots_id_seq OWNED BY public.slots.id;


--
-- Name: splits; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.splits (
    guid character varying(32) NOT NULL,
    tx_guid character varying(32) NOT NULL,
    account_guid character varying(32) NOT NULL,
    memo character varying(2048) NOT NULL,
    action character varying(2048) NOT NULL,
    reconcile_state character varying(1) NOT NULL,
    reconcile_date timestamp without time zone,
    value_num bigint NOT NULL,
    value_denom bigint NOT NULL,
    quantity_num bigint NOT NULL,
    quantity_denom bigint NOT NULL,
    lot_guid character varying(32)
);


--
-- Name: taxtable_entries; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.taxtable_entries (
    id integer NOT NULL,
    taxtable character varying(32) NOT NULL,
    account character varying(32) NOT NULL,
    amount_num bigint NOT NULL,
    amount_denom bigint NOT NULL,
    type integer NOT NULL
);


--
-- Name: taxtable_entries_id_seq; Type: SEQUENCE; Schema: public; Owner: -
--

CREATE SEQUENCE public.taxtable_entries_id_seq
    AS integer
    START WITH 1
    INCREMENT BY 1
    NO MINVALUE
    NO MAXVALUE
    CACHE 1;


--
-- Name: taxtable_entries_id_seq; Type: SEQUENCE OWNED BY; Schema: public; Owner: -
--

ALTER SEQUENCE public.taxtable_entries_id_seq OWNED BY public.taxtable_entries.id;


--
-- Name: taxtables; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.taxtables (
    guid character varying(32) NOT NULL,
    name character varying(50) NOT NULL,
    refcount bigint NOT NULL,
    invisible integer NOT NULL,
    parent character varying(32)
);


--
-- Name: transactions; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.transactions (
    guid character varying(32) NOT NULL,
    currency_guid character varying(32) NOT NULL,
    num character varying(2048) NOT NULL,
    post_date timestamp without time zone,
    enter_date timestamp without time zone,
    description character varying(2048)
);


--
-- Name: vendors; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.vendors (
    guid character varying(32) NOT NULL,
    name character varying(2048) NOT NULL,
    id character varying(2048) NOT NULL,
    notes character varying(2048) NOT NULL,
    currency character varying(32) NOT NULL,
    active integer NOT NULL,
    tax_override integer NOT NULL,
    addr_name character varying(1024),
    addr_addr1 character varying(1024),
    addr_addr2 character varying(1024),
    addr_addr3 character varying(1024),
    addr_addr4 character varying(1024),
    addr_phone character varying(128),
    addr_fax character varying(128),
    addr_email character varying(256),
    terms character varying(32),
    tax_inc character varying(2048),
    tax_table character varying(32)
);


--
-- Name: versions; Type: TABLE; Schema: public; Owner: -
--

CREATE TABLE public.versions (
    table_name character varying(50) NOT NULL,
    table_version integer NOT NULL
);


--
-- Name: budget_amounts id; Type: DEFAULT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.budget_amounts ALTER COLUMN id SET DEFAULT nextval('public.budget_amounts_id_seq'::regclass);


--
-- Name: recurrences id; Type: DEFAULT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.recurrences ALTER COLUMN id SET DEFAULT nextval('public.recurrences_id_seq'::regclass);


--
-- Name: slots id; Type: DEFAULT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.slots ALTER COLUMN id SET DEFAULT nextval('public.slots_id_seq'::regclass);


--
-- Name: taxtable_entries id; Type: DEFAULT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.taxtable_entries ALTER COLUMN id SET DEFAULT nextval('public.taxtable_entries_id_seq'::regclass);


--
-- Data for Name: accounts; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.accounts (guid, name, account_type, commodity_guid, commodity_scu, non_std_scu, parent_guid, code, description, hidden, placeholder) FROM stdin;
baaf487f6b2247b294bf177ffcf8c654	Root Account	ROOT	\N	0	0	\N			0	0
2196dcf462ed42579c191a89e3947790	Assets	ASSET	9ac211abcd754b6b867ae409fe4ccf71	100	0	baaf487f6b2247b294bf177ffcf8c654	1000		0	0
6c1fa56585594fad8f4278f03dcfbdac	Bank	BANK	9ac211abcd754b6b867ae409fe4ccf71	100	0	2196dcf462ed42579c191a89e3947790	1200		0	0
02faa80138d8414cbd61dfb2815899e3	Accounts Receivable	RECEIVABLE	9ac211abcd754b6b867ae409fe4ccf71	100	0	2196dcf462ed42579c191a89e3947790	1400		0	0
c3865bb3ddfa47a3950e82cdc9b2c74b	Liabilities	LIABILITY	9ac211abcd754b6b867ae409fe4ccf71	100	0	baaf487f6b2247b294bf177ffcf8c654	3000		0	0
1a0915ff519745d18f9229688b107197	VAT 19	LIABILITY	9ac211abcd754b6b867ae409fe4ccf71	100	0	c3865bb3ddfa47a3950e82cdc9b2c74b	3806		0	0
bf93297792c1482b88e85085a7625d32	VAT 7	LIABILITY	9ac211abcd754b6b867ae409fe4ccf71	100	0	c3865bb3ddfa47a3950e82cdc9b2c74b	3801		0	0
5d7b3c73aa764c709e32f032db0d71f1	VAT 0	LIABILITY	9ac211abcd754b6b867ae409fe4ccf71	100	0	c3865bb3ddfa47a3950e82cdc9b2c74b	3800		0	0
b0ba1846d1ca479db01890b25316cb45	Income	INCOME	9ac211abcd754b6b867ae409fe4ccf71	100	0	baaf487f6b2247b294bf177ffcf8c654	8000		0	0
56167f13fb7c491ca1a4dfae5da67f1f	Sales	INCOME	9ac211abcd754b6b867ae409fe4ccf71	100	0	b0ba1846d1ca479db01890b25316cb45	8400		0	0
3375f7bdd84945289c9ccc75438a1b95	Equity	EQUITY	9ac211abcd754b6b867ae409fe4ccf71	100	0	baaf487f6b2247b294bf177ffcf8c654	0800		0	0
ea87f96029644d2e8d0a1e6b288672bd	Opening Balances	EQUITY	9ac211abcd754b6b867ae409fe4ccf71	100	0	3375f7bdd84945289c9ccc75438a1b95	0860		0	0
ab847ea63f2d44a9b7bfebcd48bb6811	Expenses	EXPENSE	9ac211abcd754b6b867ae409fe4ccf71	100	0	baaf487f6b2247b294bf177ffcf8c654	4000		0	0
237fd3cb71fb4a7fa9e886395a4c691e	Office	EXPENSE	9ac211abcd754b6b867ae409fe4ccf71	100	0	ab847ea63f2d44a9b7bfebcd48bb6811	4930		0	0
\.


--
-- Data for Name: billterms; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.billterms (guid, name, description, refcount, invisible, parent, type, duedays, discountdays, discount_num, discount_denom, cutoff) FROM stdin;
7d11a2726d4048b0a16b37f2af1a97ae	14 days	Payable within 14 days without deduction	0	1	75de003904a24800b864a9186761f1a6	GNC_TERM_TYPE_DAYS	14	0	0	1	0
75de003904a24800b864a9186761f1a6	14 days	Payable within 14 days without deduction	4	0	\N	GNC_TERM_TYPE_DAYS	14	0	0	1	0
\.


--
-- Data for Name: books; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.books (guid, root_account_guid, root_template_guid) FROM stdin;
b80f928ae6124b3bbd688f0ac8f43f26	baaf487f6b2247b294bf177ffcf8c654	2f4fa2c876c7489895332e3d51161fc7
\.


--
-- Data for Name: budget_amounts; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.budget_amounts (id, budget_guid, account_guid, period_num, amount_num, amount_denom) FROM stdin;
\.


--
-- Data for Name: budgets; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.budgets (guid, name, description, num_periods) FROM stdin;
\.


--
-- Data for Name: commodities; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.commodities (guid, namespace, mnemonic, fullname, cusip, fraction, quote_flag, quote_source, quote_tz) FROM stdin;
9ac211abcd754b6b867ae409fe4ccf71	CURRENCY	EUR	Euro	978	100	1	currency	
\.


--
-- Data for Name: customers; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.customers (guid, name, id, notes, active, discount_num, discount_denom, credit_num, credit_denom, currency, tax_override, addr_name, addr_addr1, addr_addr2, addr_addr3, addr_addr4, addr_phone, addr_fax, addr_email, shipaddr_name, shipaddr_addr1, shipaddr_addr2, shipaddr_addr3, shipaddr_addr4, shipaddr_phone, shipaddr_fax, shipaddr_email, terms, tax_included, taxtable) FROM stdin;
bb128eb70e464171ad2ecf12972f244d	Muster GmbH	C001	vat:=DE987654321\nbuyerRef:=04011000-12345-34\nCulture:=de-DE\ntaxCategory:=AE	1	0	1	0	1	9ac211abcd754b6b867ae409fe4ccf71	0	Erika Mustermann	Hauptstraße 5	10115 Berlin	Germany		+49 30 123456		einkauf@muster.example									75de003904a24800b864a9186761f1a6	3	8dc8a42c02564bbd8f5d1e123d9dfc63
e283a582e42a409294385ac681ec97c0	Albion Trading Ltd	C002	vat:=GB123456789\nbuyerRef:=ALB-PO-77	1	0	1	0	1	9ac211abcd754b6b867ae409fe4ccf71	0	John Smith	10 Fleet Street	London EC4Y 1AA	UK		+44 20 7946 0000		accounts@albion.example									75de003904a24800b864a9186761f1a6	3	8dc8a42c02564bbd8f5d1e123d9dfc63
1afc999566424c208b0852cc48be2518	Acme Inc.	C003	buyerRef:=ACME-2026	1	0	1	0	1	9ac211abcd754b6b867ae409fe4ccf71	0	Jane Doe	1600 Market Street	Springfield, IL 62701	USA		+1 217 555 0100		ap@acme.example									75de003904a24800b864a9186761f1a6	3	8dc8a42c02564bbd8f5d1e123d9dfc63
\.


--
-- Data for Name: employees; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.employees (guid, username, id, language, acl, active, currency, ccard_guid, workday_num, workday_denom, rate_num, rate_denom, addr_name, addr_addr1, addr_addr2, addr_addr3, addr_addr4, addr_phone, addr_fax, addr_email) FROM stdin;
\.


--
-- Data for Name: entries; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.entries (guid, date, date_entered, description, action, notes, quantity_num, quantity_denom, i_acct, i_price_num, i_price_denom, i_discount_num, i_discount_denom, invoice, i_disc_type, i_disc_how, i_taxable, i_taxincluded, i_taxtable, b_acct, b_price_num, b_price_denom, bill, b_taxable, b_taxincluded, b_taxtable, b_paytype, billable, billto_type, billto_guid, order_guid) FROM stdin;
5bec5ada9f134e719fe2bd18c6d5e447	2026-11-16 10:59:00	1970-01-01 00:00:00	Support	Hours		500	100	56167f13fb7c491ca1a4dfae5da67f1f	10000	100	0	1	34adeb44fabd45ebb3732511150cd844	PERCENT	PRETAX	1	0	5300d135227d4149950847bd3a06ade2	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
841e14a79e2b45548d46cbb2c46cdf95	2026-11-25 10:59:00	1970-01-01 00:00:00	Draft work	Hours		200	100	56167f13fb7c491ca1a4dfae5da67f1f	8000	100	0	1	3dbbe412a60c444b9d03a59f84e6baf8	PERCENT	PRETAX	1	0	8dc8a42c02564bbd8f5d1e123d9dfc63	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
2c9668a73ae04ef8830e77ecbecf4fe0	2026-11-01 10:59:00	1970-01-01 00:00:00	Consulting	Hours		1000	100	56167f13fb7c491ca1a4dfae5da67f1f	9500	100	1000	100	183d002307354ea8b574019a00378a57	PERCENT	PRETAX	1	0	5300d135227d4149950847bd3a06ade2	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
f5f5fcf3bb434ffda4676ee174f12b26	2026-11-02 10:59:00	1970-01-01 00:00:00	Travel expenses	Material		100	100	56167f13fb7c491ca1a4dfae5da67f1f	4990	100	0	1	183d002307354ea8b574019a00378a57	PERCENT	PRETAX	1	0	5300d135227d4149950847bd3a06ade2	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
e3bce05a99314f50aac0a7bde599b88e	2026-11-04 10:59:00	1970-01-01 00:00:00	Books	Hours		300	100	56167f13fb7c491ca1a4dfae5da67f1f	2000	100	0	1	5e2192d6a696455499307ea32ec4e736	PERCENT	PRETAX	1	0	644ea8791c6046b086a610467d36e715	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
5c7ed3bc41d34b44b948185b5635bf08	2026-11-05 10:59:00	1970-01-01 00:00:00	Software licence	Material		100	100	56167f13fb7c491ca1a4dfae5da67f1f	11900	100	0	1	5e2192d6a696455499307ea32ec4e736	PERCENT	PRETAX	1	1	5300d135227d4149950847bd3a06ade2	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
09e6f1bcaac54bb5a561d9966808f0b2	2026-11-09 10:59:00	1970-01-01 00:00:00	Engineering services	Hours		800	100	56167f13fb7c491ca1a4dfae5da67f1f	12000	100	0	1	7b3143b6ac344ec0bd05b9c9f74f421c	PERCENT	PRETAX	1	0	4ceb2f6198af438e8c4b43d8e806ab0a	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
a71cfaa473de444a951a324e52f6f1d4	2026-11-12 10:59:00	1970-01-01 00:00:00	Travel expenses refund	Material		-100	100	56167f13fb7c491ca1a4dfae5da67f1f	4990	100	0	1	c76958d8624945acbffbfc5801aa7b5d	PERCENT	PRETAX	1	0	5300d135227d4149950847bd3a06ade2	\N	0	1	\N	1	0	\N	1	0	\N	\N	\N
\.


--
-- Data for Name: gnclock; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.gnclock (hostname, pid) FROM stdin;
\.


--
-- Data for Name: invoices; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.invoices (guid, id, date_opened, date_posted, notes, active, currency, owner_type, owner_guid, terms, billing_id, post_txn, post_lot, post_acc, billto_type, billto_guid, charge_amt_num, charge_amt_denom) FROM stdin;
183d002307354ea8b574019a00378a57	000001	2026-11-02 10:59:00	2026-11-03 10:59:00	deliveryDate:=2026-10-31	1	9ac211abcd754b6b867ae409fe4ccf71	2	bb128eb70e464171ad2ecf12972f244d	7d11a2726d4048b0a16b37f2af1a97ae		43e1468492ab46738e153d7b1236cd49	1d4f355f01324011afd4770be1161eef	02faa80138d8414cbd61dfb2815899e3	\N	\N	0	1
5e2192d6a696455499307ea32ec4e736	000002	2026-11-05 10:59:00	2026-11-06 10:59:00	projectRef:=PRJ-42\ncontractRef:=CT-2026-1	1	9ac211abcd754b6b867ae409fe4ccf71	3	aa0515992976497cbf322ec6025b5b8d	7d11a2726d4048b0a16b37f2af1a97ae		7ea4329b93284bbabeaf88d201704c6b	9060eb37e7ba4617a9b5892c8382e75e	02faa80138d8414cbd61dfb2815899e3	\N	\N	0	1
7b3143b6ac344ec0bd05b9c9f74f421c	000003	2026-11-09 10:59:00	2026-11-10 10:59:00	taxCategory:=AE	1	9ac211abcd754b6b867ae409fe4ccf71	2	e283a582e42a409294385ac681ec97c0	7d11a2726d4048b0a16b37f2af1a97ae		a5e05fe53bdb4afe805cc9f06a6b2eb6	57c1ca8d663b44f5abe67be1be8790c4	02faa80138d8414cbd61dfb2815899e3	\N	\N	0	1
c76958d8624945acbffbfc5801aa7b5d	000004	2026-11-12 10:59:00	2026-11-13 10:59:00	Refund for invoice 000001	1	9ac211abcd754b6b867ae409fe4ccf71	2	bb128eb70e464171ad2ecf12972f244d	7d11a2726d4048b0a16b37f2af1a97ae		5cb74b5666c84337a4ce5b3ceeb5b82b	396069ac1d02427b985315260a0e99b5	02faa80138d8414cbd61dfb2815899e3	\N	\N	0	1
34adeb44fabd45ebb3732511150cd844	000005	2026-11-16 10:59:00	2026-11-17 10:59:00		1	9ac211abcd754b6b867ae409fe4ccf71	2	1afc999566424c208b0852cc48be2518	7d11a2726d4048b0a16b37f2af1a97ae		aab03f1d6db04a84b240f40f1100ae72	afebcba6a72149d1957d352450be581e	02faa80138d8414cbd61dfb2815899e3	\N	\N	0	1
3dbbe412a60c444b9d03a59f84e6baf8	000006	2026-11-25 10:59:00	\N		1	9ac211abcd754b6b867ae409fe4ccf71	2	1afc999566424c208b0852cc48be2518	75de003904a24800b864a9186761f1a6		\N	\N	\N	\N	\N	0	1
\.


--
-- Data for Name: jobs; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.jobs (guid, id, name, reference, active, owner_type, owner_guid) FROM stdin;
aa0515992976497cbf322ec6025b5b8d	J001	Website relaunch	PO-4711	1	2	bb128eb70e464171ad2ecf12972f244d
\.


--
-- Data for Name: lots; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.lots (guid, account_guid, is_closed) FROM stdin;
1d4f355f01324011afd4770be1161eef	02faa80138d8414cbd61dfb2815899e3	-1
9060eb37e7ba4617a9b5892c8382e75e	02faa80138d8414cbd61dfb2815899e3	-1
57c1ca8d663b44f5abe67be1be8790c4	02faa80138d8414cbd61dfb2815899e3	-1
396069ac1d02427b985315260a0e99b5	02faa80138d8414cbd61dfb2815899e3	-1
0df0364afb40464496f558a4e91ad446	02faa80138d8414cbd61dfb2815899e3	-1
afebcba6a72149d1957d352450be581e	02faa80138d8414cbd61dfb2815899e3	-1
\.


--
-- Data for Name: orders; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.orders (guid, id, notes, reference, active, date_opened, date_closed, owner_type, owner_guid) FROM stdin;
\.


--
-- Data for Name: prices; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.prices (guid, commodity_guid, currency_guid, date, source, type, value_num, value_denom) FROM stdin;
\.


--
-- Data for Name: recurrences; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.recurrences (id, obj_guid, recurrence_mult, recurrence_period_type, recurrence_period_start, recurrence_weekend_adjust) FROM stdin;
\.


--
-- Data for Name: schedxactions; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.schedxactions (guid, name, enabled, start_date, end_date, last_occur, num_occur, rem_occur, auto_create, auto_notify, adv_creation, adv_notify, instance_count, template_act_guid) FROM stdin;
\.


--
-- Data for Name: slots; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.slots (id, obj_guid, name, slot_type, int64_val, string_val, double_val, timespec_val, guid_val, numeric_val_num, numeric_val_denom, gdate_val) FROM stdin;
6	43e1468492ab46738e153d7b1236cd49	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-03
7	43e1468492ab46738e153d7b1236cd49	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	6235b89b0a4a4d92b2db8b1f1e93b5e1	0	1	\N
8	6235b89b0a4a4d92b2db8b1f1e93b5e1	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	183d002307354ea8b574019a00378a57	0	1	\N
9	43e1468492ab46738e153d7b1236cd49	trans-date-due	6	0	\N	\N	2026-11-17 10:59:00	\N	0	1	\N
10	43e1468492ab46738e153d7b1236cd49	trans-read-only	4	0	Generated from an invoice. Try unposting the invoice.	\N	1970-01-01 00:00:00	\N	0	1	\N
11	43e1468492ab46738e153d7b1236cd49	trans-txn-type	4	0	I	\N	1970-01-01 00:00:00	\N	0	1	\N
12	1d4f355f01324011afd4770be1161eef	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	746b7834023d424182b792d8fb7bb9b1	0	1	\N
13	746b7834023d424182b792d8fb7bb9b1	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	183d002307354ea8b574019a00378a57	0	1	\N
14	1d4f355f01324011afd4770be1161eef	title	4	0	Invoice 000001	\N	1970-01-01 00:00:00	\N	0	1	\N
15	183d002307354ea8b574019a00378a57	credit-note	1	0	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
21	7ea4329b93284bbabeaf88d201704c6b	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-06
22	7ea4329b93284bbabeaf88d201704c6b	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	4c75bd37cc084a9f9b813e2ca370e1a6	0	1	\N
23	4c75bd37cc084a9f9b813e2ca370e1a6	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	5e2192d6a696455499307ea32ec4e736	0	1	\N
24	7ea4329b93284bbabeaf88d201704c6b	trans-date-due	6	0	\N	\N	2026-11-20 10:59:00	\N	0	1	\N
25	7ea4329b93284bbabeaf88d201704c6b	trans-read-only	4	0	Generated from an invoice. Try unposting the invoice.	\N	1970-01-01 00:00:00	\N	0	1	\N
26	7ea4329b93284bbabeaf88d201704c6b	trans-txn-type	4	0	I	\N	1970-01-01 00:00:00	\N	0	1	\N
27	9060eb37e7ba4617a9b5892c8382e75e	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	57acecb60c36415ea552f814f4055128	0	1	\N
28	57acecb60c36415ea552f814f4055128	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	5e2192d6a696455499307ea32ec4e736	0	1	\N
29	9060eb37e7ba4617a9b5892c8382e75e	title	4	0	Invoice 000002	\N	1970-01-01 00:00:00	\N	0	1	\N
30	5e2192d6a696455499307ea32ec4e736	credit-note	1	0	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
35	a5e05fe53bdb4afe805cc9f06a6b2eb6	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-10
36	a5e05fe53bdb4afe805cc9f06a6b2eb6	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	b32793c96c5c41b5a6f7e794a325aeed	0	1	\N
37	b32793c96c5c41b5a6f7e794a325aeed	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	7b3143b6ac344ec0bd05b9c9f74f421c	0	1	\N
38	a5e05fe53bdb4afe805cc9f06a6b2eb6	trans-date-due	6	0	\N	\N	2026-11-24 10:59:00	\N	0	1	\N
39	a5e05fe53bdb4afe805cc9f06a6b2eb6	trans-read-only	4	0	Generated from an invoice. Try unposting the invoice.	\N	1970-01-01 00:00:00	\N	0	1	\N
40	a5e05fe53bdb4afe805cc9f06a6b2eb6	trans-txn-type	4	0	I	\N	1970-01-01 00:00:00	\N	0	1	\N
41	57c1ca8d663b44f5abe67be1be8790c4	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	3e48dcb601e1402c9fd6b2eb23527175	0	1	\N
42	3e48dcb601e1402c9fd6b2eb23527175	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	7b3143b6ac344ec0bd05b9c9f74f421c	0	1	\N
43	57c1ca8d663b44f5abe67be1be8790c4	title	4	0	Invoice 000003	\N	1970-01-01 00:00:00	\N	0	1	\N
44	7b3143b6ac344ec0bd05b9c9f74f421c	credit-note	1	0	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
45	b80f928ae6124b3bbd688f0ac8f43f26	features	9	0	\N	\N	1970-01-01 00:00:00	cc19e4da77bf4d59b246b3ecd66486ac	0	1	\N
46	cc19e4da77bf4d59b246b3ecd66486ac	features/Credit Notes	4	0	Customer and vendor credit notes (requires at least GnuCash 2.5.0)	\N	1970-01-01 00:00:00	\N	0	1	\N
51	5cb74b5666c84337a4ce5b3ceeb5b82b	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-13
52	5cb74b5666c84337a4ce5b3ceeb5b82b	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	47c8f801ab244acfa1c631edff3669fa	0	1	\N
53	47c8f801ab244acfa1c631edff3669fa	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	c76958d8624945acbffbfc5801aa7b5d	0	1	\N
54	5cb74b5666c84337a4ce5b3ceeb5b82b	trans-date-due	6	0	\N	\N	2026-11-27 10:59:00	\N	0	1	\N
55	5cb74b5666c84337a4ce5b3ceeb5b82b	trans-read-only	4	0	Generated from an invoice. Try unposting the invoice.	\N	1970-01-01 00:00:00	\N	0	1	\N
56	5cb74b5666c84337a4ce5b3ceeb5b82b	trans-txn-type	4	0	I	\N	1970-01-01 00:00:00	\N	0	1	\N
57	396069ac1d02427b985315260a0e99b5	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	0532678863c34e36b30ff0e3820e862d	0	1	\N
58	0532678863c34e36b30ff0e3820e862d	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	c76958d8624945acbffbfc5801aa7b5d	0	1	\N
59	396069ac1d02427b985315260a0e99b5	title	4	0	Credit Note 000004	\N	1970-01-01 00:00:00	\N	0	1	\N
60	c76958d8624945acbffbfc5801aa7b5d	credit-note	1	1	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
65	aab03f1d6db04a84b240f40f1100ae72	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-17
66	aab03f1d6db04a84b240f40f1100ae72	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	aca3b1042ebd44aeb7ff5bc47d31f78b	0	1	\N
67	aca3b1042ebd44aeb7ff5bc47d31f78b	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	34adeb44fabd45ebb3732511150cd844	0	1	\N
68	aab03f1d6db04a84b240f40f1100ae72	trans-date-due	6	0	\N	\N	2026-12-01 10:59:00	\N	0	1	\N
69	aab03f1d6db04a84b240f40f1100ae72	trans-read-only	4	0	Generated from an invoice. Try unposting the invoice.	\N	1970-01-01 00:00:00	\N	0	1	\N
70	aab03f1d6db04a84b240f40f1100ae72	trans-txn-type	4	0	I	\N	1970-01-01 00:00:00	\N	0	1	\N
74	34adeb44fabd45ebb3732511150cd844	credit-note	1	0	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
81	959fe50c309f4811b73f4979e31354b3	trans-txn-type	4	0	P	\N	1970-01-01 00:00:00	\N	0	1	\N
82	0df0364afb40464496f558a4e91ad446	gncOwner	9	0	\N	\N	1970-01-01 00:00:00	3052a6b638dd4913be5dc943ac6fd908	0	1	\N
83	3052a6b638dd4913be5dc943ac6fd908	gncOwner/owner-guid	5	0	\N	\N	1970-01-01 00:00:00	1afc999566424c208b0852cc48be2518	0	1	\N
84	3052a6b638dd4913be5dc943ac6fd908	gncOwner/owner-type	1	2	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
85	afebcba6a72149d1957d352450be581e	gncInvoice	9	0	\N	\N	1970-01-01 00:00:00	5846d940b2d548819e63d668f04f4944	0	1	\N
86	5846d940b2d548819e63d668f04f4944	gncInvoice/invoice-guid	5	0	\N	\N	1970-01-01 00:00:00	34adeb44fabd45ebb3732511150cd844	0	1	\N
87	afebcba6a72149d1957d352450be581e	title	4	0	Invoice 000005	\N	1970-01-01 00:00:00	\N	0	1	\N
89	3dbbe412a60c444b9d03a59f84e6baf8	credit-note	1	0	\N	\N	1970-01-01 00:00:00	\N	0	1	\N
90	5310b1b0f6714a5aa4275071955cd78a	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-01
91	4515e24cb78741f8b2e0400548bad1b5	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-04
92	83358e744f454c039eb4bd0828d19840	date-posted	10	0	\N	\N	1970-01-01 00:00:00	\N	0	1	2026-11-18
93	b80f928ae6124b3bbd688f0ac8f43f26	options	9	0	\N	0	\N	611eb23df00a479fadecc8227121bc46	0	1	\N
94	611eb23df00a479fadecc8227121bc46	options/Business	9	0	\N	0	\N	e59bad3f9b3b4930b21625fc9eb3e83c	0	1	\N
95	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Name	4	0	Beispiel Software GmbH	0	\N	\N	0	1	\N
96	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Address	4	0	Beispielweg 1\n80331 München\nGermany	0	\N	\N	0	1	\N
97	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Contact Person	4	0	Max Beispiel	0	\N	\N	0	1	\N
98	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Email Address	4	0	rechnung@beispiel.example	0	\N	\N	0	1	\N
99	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Phone Number	4	0	+49 89 1234567	0	\N	\N	0	1	\N
100	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Fax Number	4	0	+49 89 1234568	0	\N	\N	0	1	\N
101	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company Website URL	4	0	https://beispiel.example	0	\N	\N	0	1	\N
102	e59bad3f9b3b4930b21625fc9eb3e83c	options/Business/Company ID	4	0	DE123456789	0	\N	\N	0	1	\N
103	611eb23df00a479fadecc8227121bc46	options/Tax	9	0	\N	0	\N	517d1dddf42e4eaebbc2432ed5fb5837	0	1	\N
104	517d1dddf42e4eaebbc2432ed5fb5837	options/Tax/Tax Number	4	0	143/123/45678	0	\N	\N	0	1	\N
\.


--
-- Data for Name: splits; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.splits (guid, tx_guid, account_guid, memo, action, reconcile_state, reconcile_date, value_num, value_denom, quantity_num, quantity_denom, lot_guid) FROM stdin;
6bb27b2f58eb48a9b9adef17050575e4	43e1468492ab46738e153d7b1236cd49	56167f13fb7c491ca1a4dfae5da67f1f	Consulting	Invoice	n	1970-01-01 00:00:00	-85500	100	-85500	100	\N
ada63f4a416d402aa486cb61559322ba	43e1468492ab46738e153d7b1236cd49	56167f13fb7c491ca1a4dfae5da67f1f	Travel expenses	Invoice	n	1970-01-01 00:00:00	-4990	100	-4990	100	\N
b50db1a7849349428b7b5ac7a712d18b	43e1468492ab46738e153d7b1236cd49	1a0915ff519745d18f9229688b107197	Invoice	Invoice	n	1970-01-01 00:00:00	-17193	100	-17193	100	\N
bcc34dc4ad064bcd867edb49f940ffb4	43e1468492ab46738e153d7b1236cd49	02faa80138d8414cbd61dfb2815899e3	Invoice	Invoice	n	1970-01-01 00:00:00	107683	100	107683	100	1d4f355f01324011afd4770be1161eef
719179ccb7964957b665285a77d1928b	7ea4329b93284bbabeaf88d201704c6b	56167f13fb7c491ca1a4dfae5da67f1f	Books	Invoice	n	1970-01-01 00:00:00	-6000	100	-6000	100	\N
6248b351fd644f31a689f8b70fdd4dd3	7ea4329b93284bbabeaf88d201704c6b	56167f13fb7c491ca1a4dfae5da67f1f	Software licence	Invoice	n	1970-01-01 00:00:00	-10000	100	-10000	100	\N
9fcbd1b7b48b465f9d14980e5e151c6c	7ea4329b93284bbabeaf88d201704c6b	bf93297792c1482b88e85085a7625d32	Invoice	Invoice	n	1970-01-01 00:00:00	-420	100	-420	100	\N
5d898769b323495eae2824d9977e2668	7ea4329b93284bbabeaf88d201704c6b	1a0915ff519745d18f9229688b107197	Invoice	Invoice	n	1970-01-01 00:00:00	-1900	100	-1900	100	\N
10893d6b9a794602b4aa386354547dfa	7ea4329b93284bbabeaf88d201704c6b	02faa80138d8414cbd61dfb2815899e3	Invoice	Invoice	n	1970-01-01 00:00:00	18320	100	18320	100	9060eb37e7ba4617a9b5892c8382e75e
0ab7ee80209344f6b695808200533abe	a5e05fe53bdb4afe805cc9f06a6b2eb6	56167f13fb7c491ca1a4dfae5da67f1f	Engineering services	Invoice	n	1970-01-01 00:00:00	-96000	100	-96000	100	\N
ca09fa81e62e471794648dca8ae15790	a5e05fe53bdb4afe805cc9f06a6b2eb6	5d7b3c73aa764c709e32f032db0d71f1	Invoice	Invoice	n	1970-01-01 00:00:00	0	100	0	100	\N
bacf1b9c8c4a4e0ba7728e1f69631f1c	a5e05fe53bdb4afe805cc9f06a6b2eb6	02faa80138d8414cbd61dfb2815899e3	Invoice	Invoice	n	1970-01-01 00:00:00	96000	100	96000	100	57c1ca8d663b44f5abe67be1be8790c4
982c62a810f547069a3e1401abb0268b	5cb74b5666c84337a4ce5b3ceeb5b82b	56167f13fb7c491ca1a4dfae5da67f1f	Travel expenses refund	Credit Note	n	1970-01-01 00:00:00	4990	100	4990	100	\N
5136a49e5bf44a00842b0a6132f05143	5cb74b5666c84337a4ce5b3ceeb5b82b	1a0915ff519745d18f9229688b107197	Invoice	Credit Note	n	1970-01-01 00:00:00	948	100	948	100	\N
80488373f0af44c0b0dd3aabd79e5498	5cb74b5666c84337a4ce5b3ceeb5b82b	02faa80138d8414cbd61dfb2815899e3	Invoice	Credit Note	n	1970-01-01 00:00:00	-5938	100	-5938	100	396069ac1d02427b985315260a0e99b5
dffc5646fa6848099b5a7029b982bf8b	aab03f1d6db04a84b240f40f1100ae72	56167f13fb7c491ca1a4dfae5da67f1f	Support	Invoice	n	1970-01-01 00:00:00	-50000	100	-50000	100	\N
fa48a18ae52b44289397b1ba8529abd0	aab03f1d6db04a84b240f40f1100ae72	1a0915ff519745d18f9229688b107197	Invoice	Invoice	n	1970-01-01 00:00:00	-9500	100	-9500	100	\N
cd15875ea7974b619a036b3cc216a615	aab03f1d6db04a84b240f40f1100ae72	02faa80138d8414cbd61dfb2815899e3	Invoice	Invoice	n	1970-01-01 00:00:00	59500	100	59500	100	afebcba6a72149d1957d352450be581e
327526b2466149d4889878705f2fbcea	959fe50c309f4811b73f4979e31354b3	6c1fa56585594fad8f4278f03dcfbdac	Payment 000005	Payment	n	1970-01-01 00:00:00	59500	100	59500	100	\N
4b63c42927c349be8e81265c374d4b71	959fe50c309f4811b73f4979e31354b3	02faa80138d8414cbd61dfb2815899e3	Payment 000005	Payment	n	1970-01-01 00:00:00	-59500	100	-59500	100	afebcba6a72149d1957d352450be581e
e7176a253a8c49cf90ef1c09bff63f86	5310b1b0f6714a5aa4275071955cd78a	6c1fa56585594fad8f4278f03dcfbdac			n	1970-01-01 00:00:00	1000000	100	1000000	100	\N
6c2f945ce2474f42bed4e4175052c242	5310b1b0f6714a5aa4275071955cd78a	ea87f96029644d2e8d0a1e6b288672bd			n	1970-01-01 00:00:00	-1000000	100	-1000000	100	\N
98516317218b471d8193d47902891a4f	4515e24cb78741f8b2e0400548bad1b5	237fd3cb71fb4a7fa9e886395a4c691e			n	1970-01-01 00:00:00	2380	100	2380	100	\N
712ef528e6c74a49bb6b4404022ec8a6	4515e24cb78741f8b2e0400548bad1b5	6c1fa56585594fad8f4278f03dcfbdac			n	1970-01-01 00:00:00	-2380	100	-2380	100	\N
6f7c8b05fa5447eba1f3c44b73cc3784	83358e744f454c039eb4bd0828d19840	237fd3cb71fb4a7fa9e886395a4c691e			n	1970-01-01 00:00:00	80000	100	80000	100	\N
1a8da4395a2a4cc3b7959d69d5d6d50b	83358e744f454c039eb4bd0828d19840	6c1fa56585594fad8f4278f03dcfbdac			n	1970-01-01 00:00:00	-80000	100	-80000	100	\N
\.


--
-- Data for Name: taxtable_entries; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.taxtable_entries (id, taxtable, account, amount_num, amount_denom, type) FROM stdin;
11	5300d135227d4149950847bd3a06ade2	1a0915ff519745d18f9229688b107197	19	1	2
18	644ea8791c6046b086a610467d36e715	bf93297792c1482b88e85085a7625d32	7	1	2
19	7175c4ac70c84f79ae289560b0193f8e	bf93297792c1482b88e85085a7625d32	7	1	2
24	4ceb2f6198af438e8c4b43d8e806ab0a	5d7b3c73aa764c709e32f032db0d71f1	0	1	2
25	0dd23e14f31c48aeb6f5a8926847ca6f	5d7b3c73aa764c709e32f032db0d71f1	0	1	2
30	8dc8a42c02564bbd8f5d1e123d9dfc63	1a0915ff519745d18f9229688b107197	19	1	2
\.


--
-- Data for Name: taxtables; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.taxtables (guid, name, refcount, invisible, parent) FROM stdin;
5300d135227d4149950847bd3a06ade2	VAT 19%	0	1	8dc8a42c02564bbd8f5d1e123d9dfc63
644ea8791c6046b086a610467d36e715	VAT 7%	0	1	7175c4ac70c84f79ae289560b0193f8e
7175c4ac70c84f79ae289560b0193f8e	VAT 7%	0	0	\N
4ceb2f6198af438e8c4b43d8e806ab0a	Reverse Charge	0	1	0dd23e14f31c48aeb6f5a8926847ca6f
0dd23e14f31c48aeb6f5a8926847ca6f	Reverse Charge	0	0	\N
8dc8a42c02564bbd8f5d1e123d9dfc63	VAT 19%	4	0	\N
\.


--
-- Data for Name: transactions; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.transactions (guid, currency_guid, num, post_date, enter_date, description) FROM stdin;
43e1468492ab46738e153d7b1236cd49	9ac211abcd754b6b867ae409fe4ccf71	000001	2026-11-03 10:59:00	2026-12-13 12:36:08	Muster GmbH
7ea4329b93284bbabeaf88d201704c6b	9ac211abcd754b6b867ae409fe4ccf71	000002	2026-11-06 10:59:00	2026-12-13 12:36:08	Muster GmbH
a5e05fe53bdb4afe805cc9f06a6b2eb6	9ac211abcd754b6b867ae409fe4ccf71	000003	2026-11-10 10:59:00	2026-12-13 12:36:08	Albion Trading Ltd
5cb74b5666c84337a4ce5b3ceeb5b82b	9ac211abcd754b6b867ae409fe4ccf71	000004	2026-11-13 10:59:00	2026-12-13 12:36:08	Muster GmbH
aab03f1d6db04a84b240f40f1100ae72	9ac211abcd754b6b867ae409fe4ccf71	000005	2026-11-17 10:59:00	2026-12-13 12:36:08	Acme Inc.
959fe50c309f4811b73f4979e31354b3	9ac211abcd754b6b867ae409fe4ccf71	PAY-1	2026-11-20 10:59:00	2026-12-13 12:36:08	Acme Inc.
5310b1b0f6714a5aa4275071955cd78a	9ac211abcd754b6b867ae409fe4ccf71		2026-11-01 10:59:00	2026-12-13 12:36:08	Opening balance
4515e24cb78741f8b2e0400548bad1b5	9ac211abcd754b6b867ae409fe4ccf71		2026-11-04 10:59:00	2026-12-13 12:36:08	Printer paper
83358e744f454c039eb4bd0828d19840	9ac211abcd754b6b867ae409fe4ccf71		2026-11-18 10:59:00	2026-12-13 12:36:08	Office rent
\.


--
-- Data for Name: vendors; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.vendors (guid, name, id, notes, currency, active, tax_override, addr_name, addr_addr1, addr_addr2, addr_addr3, addr_addr4, addr_phone, addr_fax, addr_email, terms, tax_inc, tax_table) FROM stdin;
\.


--
-- Data for Name: versions; Type: TABLE DATA; Schema: public; Owner: -
--

COPY public.versions (table_name, table_version) FROM stdin;
Gnucash	4000013
Gnucash-Resave	19920
books	1
commodities	1
accounts	1
budgets	1
budget_amounts	1
prices	3
transactions	4
splits	5
slots	4
recurrences	2
schedxactions	1
lots	2
billterms	2
customers	2
employees	2
entries	4
invoices	4
jobs	1
orders	1
taxtables	2
taxtable_entries	3
vendors	1
\.


--
-- Name: budget_amounts_id_seq; Type: SEQUENCE SET; Schema: public; Owner: -
--

SELECT pg_catalog.setval('public.budget_amounts_id_seq', 1, false);


--
-- Name: recurrences_id_seq; Type: SEQUENCE SET; Schema: public; Owner: -
--

SELECT pg_catalog.setval('public.recurrences_id_seq', 1, false);


--
-- Name: slots_id_seq; Type: SEQUENCE SET; Schema: public; Owner: -
--

SELECT pg_catalog.setval('public.slots_id_seq', 104, true);


--
-- Name: taxtable_entries_id_seq; Type: SEQUENCE SET; Schema: public; Owner: -
--

SELECT pg_catalog.setval('public.taxtable_entries_id_seq', 30, true);


--
-- Name: accounts accounts_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.accounts
    ADD CONSTRAINT accounts_pkey PRIMARY KEY (guid);


--
-- Name: billterms billterms_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.billterms
    ADD CONSTRAINT billterms_pkey PRIMARY KEY (guid);


--
-- Name: books books_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.books
    ADD CONSTRAINT books_pkey PRIMARY KEY (guid);


--
-- Name: budget_amounts budget_amounts_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.budget_amounts
    ADD CONSTRAINT budget_amounts_pkey PRIMARY KEY (id);


--
-- Name: budgets budgets_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.budgets
    ADD CONSTRAINT budgets_pkey PRIMARY KEY (guid);


--
-- Name: commodities commodities_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.commodities
    ADD CONSTRAINT commodities_pkey PRIMARY KEY (guid);


--
-- Name: customers customers_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.customers
    ADD CONSTRAINT customers_pkey PRIMARY KEY (guid);


--
-- Name: employees employees_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.employees
    ADD CONSTRAINT employees_pkey PRIMARY KEY (guid);


--
-- Name: entries entries_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.entries
    ADD CONSTRAINT entries_pkey PRIMARY KEY (guid);


--
-- Name: invoices invoices_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.invoices
    ADD CONSTRAINT invoices_pkey PRIMARY KEY (guid);


--
-- Name: jobs jobs_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.jobs
    ADD CONSTRAINT jobs_pkey PRIMARY KEY (guid);


--
-- Name: lots lots_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.lots
    ADD CONSTRAINT lots_pkey PRIMARY KEY (guid);


--
-- Name: orders orders_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.orders
    ADD CONSTRAINT orders_pkey PRIMARY KEY (guid);


--
-- Name: prices prices_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.prices
    ADD CONSTRAINT prices_pkey PRIMARY KEY (guid);


--
-- Name: recurrences recurrences_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.recurrences
    ADD CONSTRAINT recurrences_pkey PRIMARY KEY (id);


--
-- Name: schedxactions schedxactions_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.schedxactions
    ADD CONSTRAINT schedxactions_pkey PRIMARY KEY (guid);


--
-- Name: slots slots_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.slots
    ADD CONSTRAINT slots_pkey PRIMARY KEY (id);


--
-- Name: splits splits_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.splits
    ADD CONSTRAINT splits_pkey PRIMARY KEY (guid);


--
-- Name: taxtable_entries taxtable_entries_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.taxtable_entries
    ADD CONSTRAINT taxtable_entries_pkey PRIMARY KEY (id);


--
-- Name: taxtables taxtables_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.taxtables
    ADD CONSTRAINT taxtables_pkey PRIMARY KEY (guid);


--
-- Name: transactions transactions_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.transactions
    ADD CONSTRAINT transactions_pkey PRIMARY KEY (guid);


--
-- Name: vendors vendors_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.vendors
    ADD CONSTRAINT vendors_pkey PRIMARY KEY (guid);


--
-- Name: versions versions_pkey; Type: CONSTRAINT; Schema: public; Owner: -
--

ALTER TABLE ONLY public.versions
    ADD CONSTRAINT versions_pkey PRIMARY KEY (table_name);


--
-- Name: slots_guid_index; Type: INDEX; Schema: public; Owner: -
--

CREATE INDEX slots_guid_index ON public.slots USING btree (obj_guid);


--
-- Name: splits_account_guid_index; Type: INDEX; Schema: public; Owner: -
--

CREATE INDEX splits_account_guid_index ON public.splits USING btree (account_guid);


--
-- Name: splits_tx_guid_index; Type: INDEX; Schema: public; Owner: -
--

CREATE INDEX splits_tx_guid_index ON public.splits USING btree (tx_guid);


--
-- Name: tx_post_date_index; Type: INDEX; Schema: public; Owner: -
--

CREATE INDEX tx_post_date_index ON public.transactions USING btree (post_date);


--
-- PostgreSQL database dump complete
--


