#!/usr/bin/python3
# Local SMTP server for the tests (a real one: Debian's python3-aiosmtpd, no canned replies).
# 127.0.0.1:2525, AUTH required as reports@haulage.test / "smtp secret" over plain TCP (no STARTTLS
# is offered, so EmailService's StartTlsWhenAvailable stays plain); each message is kept as sent,
# one .eml file in /tmp/solvinia-smtp. Runs until killed: `/usr/bin/python3 stubs/smtp/server.py &`
import os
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
Controller(Keep(), hostname="127.0.0.1", port=2525, authenticator=check, auth_required=True,
           auth_require_tls=False).start()
threading.Event().wait()
