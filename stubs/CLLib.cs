// Stand-in for CLLib, the outside licensing library, which these machines lack. It refuses
// every licence check and every key validation, and writes no licence: no key, setting or date
// passes it. Only the machine id is real, computed from this machine.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class CLLib
{
    const int Refused = 1;

    public static int LLSetLibraryLicense(string libraryKey)
    {
        return Refused;
    }

    public static int LLSetLicenseFile(string fileName)
    {
        return 0;
    }

    public static int LLOpenLicenseFile(bool readOnly)
    {
        return Refused;
    }

    public static int LLCloseLicenseFile()
    {
        return 0;
    }

    public static int LLCheckLicenseNo(string licenseType, int a, int b, int c, int d)
    {
        return Refused;
    }

    public static int LLValidateLicenseNo(string licenseType, int a, int b, string key, string user, string company)
    {
        return Refused;
    }

    public static int LLWriteDefaultLicense(string licenseType, int a, int b, int c, int d, int e, int f)
    {
        return Refused;
    }

    public static int LLWriteLicense(string key, string user, string company)
    {
        return Refused;
    }

    public static int LLGetExpiry(ref int day, ref int month, ref int year, ref int status)
    {
        return Refused;
    }

    /// <summary>Eight hex digits hashed from this machine's id (or its name where it has none).</summary>
    public static int LLGetMachineId(ref string machineId)
    {
        string source = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
        byte[] hash = SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(source));
        machineId = BitConverter.ToString(hash, 0, 4).Replace("-", "");
        return 0;
    }
}
