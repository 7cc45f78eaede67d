#!/usr/bin/env python3
"""Stand-in for the hauliers' outside SOAP web services HaulierData and HauliersReload.

Serves both on one local port (basicHttpBinding, SOAP 1.1, HTTP Basic auth), as the program's
endpoints HTTPS_Port and HTTPS_Port1 call them. A caller without the user name and password the
stand-in is started with gets 401. A known caller's request is read and answered "Success" or
"Failed" with the errors these rules find in it:

  HaulierData (one tour request)
    1  the TankerIdNumber is not one of the known tankers
    2  the RegNumber is not the known tanker's registration
    3  an unload has no UnloadLitres (0 or less)
  HauliersReload (one unload moved onto a transshipment vehicle)
    1  the TransshipTankerIdNumber is not one of the known tankers
    2  the TransshipTankerRegNumber is not the known tanker's registration
    4  the AcceptedLiters are more than the UnloadLitres
The program's ErrorDescription enum (src/SolviNia/Business/Model/ErrorDescription.cs)
lists these numbers: keep the two in step.

Usage: haulier_service.py --user NAME --password SECRET [--port 8080] [--tanker ID=REG ...]
"""
import argparse
import base64
import http.server
from decimal import Decimal
from xml.etree import ElementTree
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
DATA = "urn:LanviTia:SolviNia:HaulierData"
RELOAD = "urn:LanviTia:SolviNia:HauliersReload"


def text(node, name, ns):
    found = node.find("{%s}%s" % (ns, name))
    return (found.text or "") if found is not None else ""


def tanker_errors(tanker_id, reg, tankers):
    if tanker_id not in tankers:
        return [(1, "Tanker id '%s' is not known" % tanker_id)]
    if reg.replace(" ", "").upper() != tankers[tanker_id]:
        return [(2, "Registration '%s' is not tanker %s's" % (reg, tanker_id))]
    return []


def haulier_data(request, tankers):
    tour = request.find("{%s}TourRequest" % DATA)
    errors = tanker_errors(text(tour, "TankerIdNumber", DATA), text(tour, "RegNumber", DATA), tankers)
    for unload in tour.iterfind("{%s}Unloads/{%s}Unload" % (DATA, DATA)):
        if Decimal(text(unload, "UnloadLitres", DATA) or "0") <= 0:
            errors.append((3, "Unload of load %s has no unload litres" % text(unload, "LoadNumber", DATA)))
    return "".join("<Error><ErrorDescription>%s</ErrorDescription><ErrorNumber>%d</ErrorNumber>"
                   "<ErrorType>Error</ErrorType></Error>" % (escape(d), n) for n, d in errors)


def hauliers_reload(request, tankers):
    vehicle = request.find("{%s}UnloadTransshipmentVehicle" % RELOAD)
    errors = tanker_errors(text(vehicle, "TransshipTankerIdNumber", RELOAD),
                           text(vehicle, "TransshipTankerRegNumber", RELOAD), tankers)
    if Decimal(text(vehicle, "AcceptedLiters", RELOAD) or "0") > Decimal(text(vehicle, "UnloadLitres", RELOAD) or "0"):
        errors.append((4, "Accepted litres are more than the unload litres"))
    return "".join("<Error><ErrorDescription>%s</ErrorDescription><ErrorNumber>%d</ErrorNumber></Error>"
                   % (escape(d), n) for n, d in errors)


# request wrapper element -> (namespace, response wrapper, rules)
OPERATIONS = {
    "{%s}MRMI00015_HaulierData_IB" % DATA: (DATA, "MRMI00015_HaulierData_IBResponse", haulier_data),
    "{%s}MRMI00015_HauliersReload_OB" % RELOAD: (RELOAD, "MRMI00015_HauliersReload_OBResponse", hauliers_reload),
}


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def authorized(self):
        return self.headers.get("Authorization") == self.server.basic

    def refuse(self):
        self.send_response(401)
        self.send_header("WWW-Authenticate", 'Basic realm="HaulierService"')
        self.send_header("Content-Length", "0")
        self.send_header("Connection", "close")
        self.end_headers()
        self.close_connection = True

    def handle_expect_100(self):
        # Without credentials the client gets 401 before it sends the body, then retries with them.
        if self.authorized():
            return super().handle_expect_100()
        self.refuse()
        return False

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        if not self.authorized():
            return self.refuse()
        request = ElementTree.fromstring(body).find("{%s}Body" % SOAP)[0]
        ns, wrapper, rules = OPERATIONS[request.tag]
        errors = rules(request, self.server.tankers)
        reply = ('<s:Envelope xmlns:s="%s"><s:Body><%s xmlns="%s"><MaintainResult><Errors>%s</Errors>'
                 '<Result>%s</Result></MaintainResult></%s></s:Body></s:Envelope>'
                 % (SOAP, wrapper, ns, errors, "Failed" if errors else "Success", wrapper)).encode()
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--user", required=True)
    parser.add_argument("--password", required=True)
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--tanker", action="append", default=[], help="a known tanker as ID=REGISTRATION")
    args = parser.parse_args()
    server = http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.basic = "Basic " + base64.b64encode(("%s:%s" % (args.user, args.password)).encode()).decode()
    server.tankers = dict((i, r.replace(" ", "").upper()) for i, r in (t.split("=", 1) for t in args.tanker))
    server.serve_forever()


if __name__ == "__main__":
    main()
