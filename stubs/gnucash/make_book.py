#!/usr/bin/python3
# Stand-in for GnuCash: writes the sample book through GnuCash's own Python bindings
# (Debian's gnucash package, /usr/bin/python3). Usage: make_book.py URI
#   sqlite3:///tmp/sample.gnucash   mysql://user:pw@127.0.0.1/gnucash   postgres://user:pw@127.0.0.1/gnucash
# With a second argument (SQLite only) the book is also written there as a SQL dump.
# The bindings of GnuCash 4.13 have no setter for the book options (company data); they are
# written afterwards into the slots table in the layout GnuCash uses (frames under "options").
import sys, uuid, datetime
from decimal import Decimal
from gnucash import Session, SessionOpenMode, Account, Transaction, Split, GncNumeric
from gnucash import gnucash_core_c as c
from gnucash.gnucash_business import Customer, Job, Invoice, Entry, TaxTable, TaxTableEntry, BillTerm

uri = sys.argv[1]
s = Session(uri, SessionOpenMode.SESSION_NEW_STORE)
s.end()
s = Session(uri, SessionOpenMode.SESSION_NORMAL_OPEN)
book = s.book
root = book.get_root_account()
EUR = book.get_table().lookup("CURRENCY", "EUR")

def num(v):
    d = Decimal(str(v))
    return GncNumeric(int(d * 100), 100)

def account(parent, name, kind, code=""):
    a = Account(book)
    a.BeginEdit(); a.SetName(name); a.SetType(kind); a.SetCommodity(EUR); a.SetCode(code)
    parent.append_child(a); a.CommitEdit()
    return a

def day(d):
    return datetime.datetime(2026, 11, d, 10, 59)

assets = account(root, "Assets", c.ACCT_TYPE_ASSET, "1000")
bank = account(assets, "Bank", c.ACCT_TYPE_BANK, "1200")
receivable = account(assets, "Accounts Receivable", c.ACCT_TYPE_RECEIVABLE, "1400")
liabilities = account(root, "Liabilities", c.ACCT_TYPE_LIABILITY, "3000")
vat19 = account(liabilities, "VAT 19", c.ACCT_TYPE_LIABILITY, "3806")
vat7 = account(liabilities, "VAT 7", c.ACCT_TYPE_LIABILITY, "3801")
vat0 = account(liabilities, "VAT 0", c.ACCT_TYPE_LIABILITY, "3800")
income = account(root, "Income", c.ACCT_TYPE_INCOME, "8000")
sales = account(income, "Sales", c.ACCT_TYPE_INCOME, "8400")
equity = account(root, "Equity", c.ACCT_TYPE_EQUITY, "0800")
opening = account(equity, "Opening Balances", c.ACCT_TYPE_EQUITY, "0860")
expenses = account(root, "Expenses", c.ACCT_TYPE_EXPENSE, "4000")
office = account(expenses, "Office", c.ACCT_TYPE_EXPENSE, "4930")

tax19 = TaxTable(book, "VAT 19%", TaxTableEntry(vat19, True, GncNumeric(19)))
tax7 = TaxTable(book, "VAT 7%", TaxTableEntry(vat7, True, GncNumeric(7)))
tax0 = TaxTable(book, "Reverse Charge", TaxTableEntry(vat0, True, GncNumeric(0)))

term = BillTerm(book)
term.BeginEdit(); term.SetName("14 days"); term.SetDescription("Payable within 14 days without deduction")
term.SetType(c.GNC_TERM_TYPE_DAYS); term.SetDueDays(14); term.CommitEdit()

def customer(cid, name, lines, contact, email, phone, notes):
    cu = Customer(book, cid, EUR, name)
    cu.BeginEdit()
    addr = cu.GetAddr()
    addr.SetName(contact)
    for setter, line in zip((addr.SetAddr1, addr.SetAddr2, addr.SetAddr3, addr.SetAddr4), lines):
        setter(line)
    addr.SetEmail(email); addr.SetPhone(phone)
    cu.SetNotes(notes); cu.SetTerms(term); cu.SetTaxTable(tax19)
    cu.CommitEdit()
    return cu

muster = customer("C001", "Muster GmbH", ["Hauptstraße 5", "10115 Berlin", "Germany"], "Erika Mustermann",
                  "einkauf@muster.example", "+49 30 123456",
                  "vat:=DE987654321\nbuyerRef:=04011000-12345-34\nCulture:=de-DE\ntaxCategory:=AE")
albion = customer("C002", "Albion Trading Ltd", ["10 Fleet Street", "London EC4Y 1AA", "UK"], "John Smith",
                  "accounts@albion.example", "+44 20 7946 0000", "vat:=GB123456789\nbuyerRef:=ALB-PO-77")
acme = customer("C003", "Acme Inc.", ["1600 Market Street", "Springfield, IL 62701", "USA"], "Jane Doe",
                "ap@acme.example", "+1 217 555 0100", "buyerRef:=ACME-2026")
job = Job(book, "J001", muster, "Website relaunch")
job.SetReference("PO-4711")

def line(inv, d, desc, qty, price, table, included=False, discount=None, credit=False):
    e = Entry(book, inv, day(d))
    e.BeginEdit()
    e.SetDescription(desc); e.SetAction("Hours" if qty != 1 else "Material")
    e.SetDocQuantity(num(qty), credit); e.SetInvPrice(num(price)); e.SetInvAccount(sales)
    e.SetInvTaxable(True); e.SetInvTaxIncluded(included); e.SetInvTaxTable(table)
    if discount:
        e.SetInvDiscount(num(discount)); e.SetInvDiscountType(c.GNC_AMT_TYPE_PERCENT)
        e.SetInvDiscountHow(c.GNC_DISC_PRETAX)
    e.CommitEdit()

def invoice(iid, owner, d, notes="", credit=False, post=True):
    inv = Invoice(book, iid, EUR, owner, day(d))
    inv.BeginEdit(); inv.SetTerms(term); inv.SetNotes(notes); inv.SetIsCreditNote(credit); inv.CommitEdit()
    return inv

def post(inv, d):
    inv.PostToAccount(receivable, day(d), day(d) + datetime.timedelta(days=14), "Invoice", False, False)

inv1 = invoice("000001", muster, 2, "deliveryDate:=2026-10-31")
line(inv1, 1, "Consulting", 10, "95.00", tax19, discount=10)
line(inv1, 2, "Travel expenses", 1, "49.90", tax19)
post(inv1, 3)

inv2 = invoice("000002", job, 5, "projectRef:=PRJ-42\ncontractRef:=CT-2026-1")
line(inv2, 4, "Books", 3, "20.00", tax7)
line(inv2, 5, "Software licence", 1, "119.00", tax19, included=True)
post(inv2, 6)

inv3 = invoice("000003", albion, 9, "taxCategory:=AE")
line(inv3, 9, "Engineering services", 8, "120.00", tax0)
post(inv3, 10)

inv4 = invoice("000004", muster, 12, "Refund for invoice 000001", credit=True)
line(inv4, 12, "Travel expenses refund", 1, "49.90", tax19, credit=True)
post(inv4, 13)

inv5 = invoice("000005", acme, 16)
line(inv5, 16, "Support", 5, "100.00", tax19)
post(inv5, 17)
inv5.ApplyPayment(None, bank, num("595.00"), GncNumeric(1), day(20), "Payment 000005", "PAY-1")

inv6 = invoice("000006", acme, 25)
line(inv6, 25, "Draft work", 2, "80.00", tax19)

def transfer(d, desc, debit, credit, amount):
    t = Transaction(book)
    t.BeginEdit(); t.SetCurrency(EUR); t.SetDescription(desc); t.SetDate(d, 11, 2026)
    for acc, value in ((debit, num(amount)), (credit, num(amount).neg())):
        sp = Split(book); sp.SetParent(t); sp.SetAccount(acc); sp.SetValue(value); sp.SetAmount(value)
    t.CommitEdit()

transfer(1, "Opening balance", bank, opening, "10000.00")
transfer(4, "Printer paper", office, bank, "23.80")
transfer(18, "Office rent", office, bank, "800.00")

s.save()
s.end()

options = {"Business": {"Company Name": "Beispiel Software GmbH",
                        "Company Address": "Beispielweg 1\n80331 München\nGermany",
                        "Company Contact Person": "Max Beispiel",
                        "Company Email Address": "rechnung@beispiel.example",
                        "Company Phone Number": "+49 89 1234567",
                        "Company Fax Number": "+49 89 1234568",
                        "Company Website URL": "https://beispiel.example",
                        "Company ID": "DE123456789"},
           "Tax": {"Tax Number": "143/123/45678"}}
cols = "obj_guid,name,slot_type,int64_val,string_val,double_val,timespec_val,guid_val,numeric_val_num,numeric_val_denom,gdate_val"
def slot(owner, name, kind, string=None, guid=None):
    value = lambda v: "NULL" if v is None else "'" + v.replace("'", "''") + "'"
    return f"INSERT INTO slots ({cols}) SELECT {owner},'{name}',{kind},0,{value(string)},0,NULL,{value(guid)},0,1,NULL FROM books;"
top = uuid.uuid4().hex
sql = [slot("guid", "options", 9, guid=top)]
for section, values in options.items():
    frame = uuid.uuid4().hex
    sql.append(slot(f"'{top}'", f"options/{section}", 9, guid=frame))
    sql += [slot(f"'{frame}'", f"options/{section}/{k}", 4, string=v) for k, v in values.items()]
if uri.startswith("sqlite3://"):
    import sqlite3
    db = sqlite3.connect(uri[len("sqlite3://"):])
    db.executescript("\n".join(sql)); db.commit()
    if len(sys.argv) > 2:  # keep the book as a SQL dump
        with open(sys.argv[2], "w") as f:
            f.write("\n".join(db.iterdump()) + "\n")
    db.close()
else:
    print("\n".join(sql))
