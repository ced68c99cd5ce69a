#!/usr/bin/env python3
"""Stand-in for the KoSIT validator (a Java program that cannot be had here).

Takes the validator's command line: [java options] -jar <jar> -s <scenario> <xml> -o <folder> [-h]
(the jar must exist, as for Java) and checks the XRechnung for real, though only in part:
well-formed UN/CEFACT CII, the XRechnung 3.0 guideline id, the fields that XRechnung requires
(its BR-DE rules) and the sums of EN 16931 (BR-CO-10, -13, -15, -16). It writes <name>-report.xml
(and <name>-report.html with -h) into the -o folder, prints "Acceptable: N Rejected: M" and exits
1 on a rejection.
"""
import html, os, sys
import xml.etree.ElementTree as ET
from decimal import Decimal

NS = {"rsm": "urn:un:unece:uncefact:data:standard:CrossIndustryInvoice:100",
      "ram": "urn:un:unece:uncefact:data:standard:ReusableAggregateBusinessInformationEntity:100"}
GUIDELINE = "urn:cen.eu:en16931:2017#compliant#urn:xeinkauf.de:kosit:xrechnung_3.0"
TX = "rsm:SupplyChainTradeTransaction/"
AGREEMENT = TX + "ram:ApplicableHeaderTradeAgreement/"
SETTLEMENT = TX + "ram:ApplicableHeaderTradeSettlement/"
SUMS = SETTLEMENT + "ram:SpecifiedTradeSettlementHeaderMonetarySummation/ram:"
SELLER = AGREEMENT + "ram:SellerTradeParty/"
BUYER = AGREEMENT + "ram:BuyerTradeParty/"

REQUIRED = [  # rule, path that must hold a value, text
    ("BR-DE-1", SETTLEMENT + "ram:SpecifiedTradeSettlementPaymentMeans/ram:TypeCode", "payment instructions (BG-16)"),
    ("BR-DE-3", SELLER + "ram:PostalTradeAddress/ram:CityName", "seller city (BT-37)"),
    ("BR-DE-4", SELLER + "ram:PostalTradeAddress/ram:PostcodeCode", "seller post code (BT-38)"),
    ("BR-DE-5", SELLER + "ram:DefinedTradeContact/ram:PersonName", "seller contact point (BT-41)"),
    ("BR-DE-6", SELLER + "ram:DefinedTradeContact/ram:TelephoneUniversalCommunication/ram:CompleteNumber", "seller contact telephone (BT-42)"),
    ("BR-DE-7", SELLER + "ram:DefinedTradeContact/ram:EmailURIUniversalCommunication/ram:URIID", "seller contact email (BT-43)"),
    ("BR-DE-8", BUYER + "ram:PostalTradeAddress/ram:CityName", "buyer city (BT-52)"),
    ("BR-DE-9", BUYER + "ram:PostalTradeAddress/ram:PostcodeCode", "buyer post code (BT-53)"),
    ("BR-DE-15", AGREEMENT + "ram:BuyerReference", "buyer reference (BT-10)"),
    ("BT-34", SELLER + "ram:URIUniversalCommunication/ram:URIID", "seller electronic address (BT-34)"),
    ("BT-49", BUYER + "ram:URIUniversalCommunication/ram:URIID", "buyer electronic address (BT-49)"),
    ("BR-02", "rsm:ExchangedDocument/ram:ID", "invoice number (BT-1)"),
    ("BR-03", "rsm:ExchangedDocument/ram:IssueDateTime", "issue date (BT-2)"),
]


def amount(root, path):
    node = root.find(path, NS)
    return Decimal(node.text) if node is not None and node.text else Decimal(0)


def check(root):
    errors = []
    if root.tag != "{%s}CrossIndustryInvoice" % NS["rsm"]:
        return [("CII", "the document is no UN/CEFACT Cross Industry Invoice")]
    guideline = root.findtext("rsm:ExchangedDocumentContext/ram:GuidelineSpecifiedDocumentContextParameter/ram:ID", "", NS)
    if guideline != GUIDELINE:
        errors.append(("BR-DE-21", f"guideline id (BT-24) is '{guideline}', not the XRechnung 3.0 one"))
    for rule, path, text in REQUIRED:
        node = root.find(path, NS)
        if node is None or not "".join(node.itertext()).strip():
            errors.append((rule, f"{text} is missing"))
    if root.find(SELLER + "ram:SpecifiedTaxRegistration/ram:ID", NS) is None:
        errors.append(("BR-DE-16", "seller VAT id or tax number (BT-31/BT-32) is missing"))
    means = root.findtext(SETTLEMENT + "ram:SpecifiedTradeSettlementPaymentMeans/ram:TypeCode", "", NS)
    if means in ("30", "58") and not root.findtext(SETTLEMENT + "ram:SpecifiedTradeSettlementPaymentMeans/ram:PayeePartyCreditorFinancialAccount/ram:IBANID", "", NS):
        errors.append(("BR-DE-23-a", "credit transfer (BG-17) with IBAN is missing"))

    lines = sum(Decimal(e.text) for e in root.findall(TX + "ram:IncludedSupplyChainTradeLineItem/ram:SpecifiedLineTradeSettlement/"
                                                           "ram:SpecifiedTradeSettlementLineMonetarySummation/ram:LineTotalAmount", NS))
    line_total, basis = amount(root, SUMS + "LineTotalAmount"), amount(root, SUMS + "TaxBasisTotalAmount")
    tax, grand = amount(root, SUMS + "TaxTotalAmount"), amount(root, SUMS + "GrandTotalAmount")
    prepaid, rounding, due = amount(root, SUMS + "TotalPrepaidAmount"), amount(root, SUMS + "RoundingAmount"), amount(root, SUMS + "DuePayableAmount")
    allowances, charges = amount(root, SUMS + "AllowanceTotalAmount"), amount(root, SUMS + "ChargeTotalAmount")
    if line_total != lines:
        errors.append(("BR-CO-10", f"sum of line net amounts {lines} <> {line_total} (BT-106)"))
    if basis != line_total - allowances + charges:
        errors.append(("BR-CO-13", f"tax basis {basis} <> {line_total} - {allowances} + {charges}"))
    if grand != basis + tax:
        errors.append(("BR-CO-15", f"grand total {grand} <> {basis} + {tax}"))
    if due != grand - prepaid + rounding:
        errors.append(("BR-CO-16", f"amount due {due} <> {grand} - {prepaid} + {rounding}"))
    return errors


def main(argv):
    args, options = [], {}
    it = iter(argv)
    for a in it:
        if a in ("-jar", "-s", "-o"):
            options[a] = next(it)
        elif a == "-h":
            options[a] = True
        elif not a.startswith("-"):
            args.append(a)
    if not os.path.isfile(options.get("-jar", "")):
        print(f"Error: Unable to access jarfile {options.get('-jar')}", file=sys.stderr)
        return 1
    if not args or "-s" not in options or not os.path.isfile(options["-s"]):
        print("usage: java -jar <validator.jar> -s <scenarios.xml> <xml> -o <folder> [-h]", file=sys.stderr)
        return 2
    out = options.get("-o", ".")
    os.makedirs(out, exist_ok=True)
    accepted = rejected = 0
    for xml in args:
        try:
            errors = check(ET.parse(xml).getroot())
        except (ET.ParseError, OSError, ArithmeticError) as e:
            errors = [("XML", f"not readable as XML: {e}")]
        rejected += bool(errors)
        accepted += not errors
        name = os.path.splitext(os.path.basename(xml))[0]
        report = ET.Element("report", valid=str(not errors).lower(), document=xml, scenario="XRechnung 3.0 CII (stand-in)")
        for rule, text in errors:
            ET.SubElement(report, "message", id=rule, level="error").text = text
        ET.ElementTree(report).write(os.path.join(out, name + "-report.xml"), encoding="utf-8", xml_declaration=True)
        if options.get("-h"):
            rows = "".join(f"<tr><td>{html.escape(r)}</td><td>{html.escape(t)}</td></tr>" for r, t in errors)
            with open(os.path.join(out, name + "-report.html"), "w", encoding="utf-8") as f:
                f.write(f"<html><body><h1>{html.escape(name)}: {'acceptable' if not errors else 'rejected'}</h1>"
                        f"<table>{rows}</table></body></html>\n")
        for rule, text in errors:
            print(f"{xml}: [{rule}] {text}")
    print(f"Acceptable: {accepted} Rejected: {rejected}")
    return 1 if rejected else 0


if __name__ == "__main__":
    sys.exit(main(sys.argv[1:]))
