using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Allgemeine Informationen über eine Assembly werden über die folgenden 
// Attribute gesteuert. Ändern Sie diese Attributwerte, um die Informationen zu ändern,
// die einer Assembly zugeordnet sind.
[assembly: AssemblyTitle("Firmware Manager")]
[assembly: AssemblyDescription("Manage the firmware inside SELVINEX E-Drives")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("SELVINEX")]
[assembly: AssemblyProduct("FirmwareManager")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

// Durch Festlegen von ComVisible auf FALSE werden die Typen in dieser Assembly
// für COM-Komponenten unsichtbar. Wenn Sie auf einen Typ in dieser Assembly von
// COM aus zugreifen müssen, sollten Sie für diesen Typ das ComVisible-Attribut auf TRUE festlegen.
[assembly: ComVisible(false)]

// The test project reaches the program's internal classes.
[assembly: InternalsVisibleTo("FirmwareManager.Tests")]

//Mit dem folgenden GUID-Element wird die ID typelib festgelegt, falls dieses Projekt für COM verfügbar gemacht wird
[assembly: Guid("f54624bb-1f3b-46b8-9c9e-143d1f82ec0e")]

// Versionsinformationen für eine Assembly bestehen aus folgenden vier Werten:
//
//      Hauptversion
//      Nebenversion 
//      Buildnummer
//      Revision
//
[assembly: AssemblyVersion("1.4.7.0")]
[assembly: AssemblyFileVersion("1.4.7.0")]
