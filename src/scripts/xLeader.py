import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xleader():
    puncte = rs.GetPoints(True, message1="Punctele indicatorului" if RO else "Leader points")
    if not puncte or len(puncte) < 2: return
    text = rs.GetString("Textul" if RO else "Text")
    if text is None: return
    if not text:
        print("IxleNia: text gol, nimic adăugat." if RO else "IxleNia: empty text, nothing added.")
        return
    rs.AddLeader(puncte, text=text)


xleader()
