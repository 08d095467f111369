#!/usr/bin/env python3
"""STAND-IN: a small SOAP 1.1 gateway for an OWS server that has no SOAP binding (MapServer).

Usage: soap11_gateway.py PORT TARGET_URL

Listens on 127.0.0.1:PORT. On a POST it takes the element inside the SOAP 1.1 Envelope/Body,
POSTs it as text/xml to TARGET_URL and answers with the reply inside a SOAP 1.1 Envelope/Body.
When the reply is an ows:ExceptionReport it answers with a SOAP 1.1 Fault whose detail holds
the report. Faults go out with status 200, since the client reads no body of an HTTP error
status.
"""
import io
import sys
import urllib.error
import urllib.request
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, HTTPServer

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"


def parse(data):
    """Parses XML, keeping its prefixes for serialization (all declared on the root)."""
    for _, (prefix, uri) in ET.iterparse(io.BytesIO(data), events=["start-ns"]):
        if prefix:
            ET.register_namespace(prefix, uri)
    return ET.fromstring(data)


class Gateway(BaseHTTPRequestHandler):
    def do_POST(self):
        envelope = parse(self.rfile.read(int(self.headers.get("Content-Length", 0))))
        payload = envelope.find("{%s}Body" % SOAP)[0]
        request = urllib.request.Request(
            TARGET, ET.tostring(payload), {"Content-Type": "text/xml"})
        try:
            with urllib.request.urlopen(request) as reply:
                answer = reply.read()
        except urllib.error.HTTPError as error:
            answer = error.read()
        report = parse(answer)

        ET.register_namespace("env", SOAP)
        out = ET.Element("{%s}Envelope" % SOAP)
        body = ET.SubElement(out, "{%s}Body" % SOAP)
        if report.tag.endswith("}ExceptionReport"):
            fault = ET.SubElement(body, "{%s}Fault" % SOAP)
            ET.SubElement(fault, "faultcode").text = "env:Server"
            ET.SubElement(fault, "faultstring").text = "OWS exception report"
            ET.SubElement(fault, "detail").append(report)
        else:
            body.append(report)

        data = ET.tostring(out, encoding="utf-8", xml_declaration=True)
        self.send_response(200)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    TARGET = sys.argv[2]
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Gateway).serve_forever()
