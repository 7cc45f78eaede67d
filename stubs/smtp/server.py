#!/usr/bin/python3
# Local SMTP server for the tests (a real one: Debian's python3-aiosmtpd, no canned replies).
# 127.0.0.1:2525, STARTTLS required before AUTH and mail (the certificate .ci/run makes in
# /tmp/solvinia-smtp-tls, issued by a test CA it adds to the machine's trusted roots), AUTH required as
# reports@haulage.test / "smtp secret"; 127.0.0.1:2526 is the same server offering no STARTTLS (a
# server the mail must not be sent to); each message is kept as sent, one .eml file in
# /tmp/solvinia-smtp. Runs until killed: `/usr/bin/python3 stubs/smtp/server.py &`
import os
import ssl
import threading
import time
from aiosmtpd.controller import Controller
from aiosmtpd.smtp import AuthResult, LoginPassword

FOLDER = "/tmp/solvinia-smtp"
LOGIN = LoginPassword(b"reports@haulage.test", b"smtp secret")


class Keep:
    async def handle_DATA(self, server, session, envelope):
        with open(os.path.join(FOLDER, "%d.eml" % time.time_ns()), "wb") as f:
            f.write(envelope.original_content)
        return "250 OK"


def check(server, session, envelope, mechanism, data):
    return AuthResult(success=data == LOGIN, handled=False)  # a wrong login gets 535


os.makedirs(FOLDER, exist_ok=True)
tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
tls.load_cert_chain("/tmp/solvinia-smtp-tls/server.crt", "/tmp/solvinia-smtp-tls/server.key")
Controller(Keep(), hostname="127.0.0.1", port=2525, authenticator=check, auth_required=True,
           tls_context=tls, require_starttls=True).start()
Controller(Keep(), hostname="127.0.0.1", port=2526, authenticator=check, auth_required=True,
           auth_require_tls=False).start()
threading.Event().wait()
