import os
_limba = os.path.join(os.getenv("APPDATA", ""), "IxleNia", "limba.txt")
RO = os.path.isfile(_limba) and open(_limba).read().strip() == "ro"
import rhinoscriptsyntax as rs


def xlanguage():
    limba = rs.GetString("Limba" if RO else "Language", "Romana" if RO else "English", ["Romana", "English"])
    if limba not in ("Romana", "English"): return
    os.makedirs(os.path.dirname(_limba), exist_ok=True)
    with open(_limba, "w") as f:
        f.write("ro" if limba == "Romana" else "en")
    print("IxleNia: limba aleasă este româna." if limba == "Romana" else "IxleNia: the language is now English.")


xlanguage()
