"""Stand-in mail server of TelvaNor's runs on this machine (started by stubs/run).

aiosmtpd (Debian's python3-aiosmtpd) serves SMTP with STARTTLS; this handler keeps each mail
received as a plain-text file (recipients, subject, body) in the folder given, and prints it.
"""
import email
import email.policy
import os
import time


class Keep:
    def __init__(self, folder):
        self.folder = folder
        os.makedirs(folder, exist_ok=True)

    @classmethod
    def from_cli(cls, parser, *args):
        return cls(args[0])

    async def handle_DATA(self, server, session, envelope):
        mail = email.message_from_bytes(envelope.content, policy=email.policy.default)
        text = "To: %s\nSubject: %s\n\n%s" % (", ".join(envelope.rcpt_tos), mail["subject"],
                                             mail.get_body(("plain", "html")).get_content())
        with open(os.path.join(self.folder, "%d.txt" % time.time_ns()), "w", encoding="utf-8") as f:
            f.write(text)
        print("mail " + text, flush=True)
        return "250 Message accepted for delivery"
