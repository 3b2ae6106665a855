using System;
using System.Resources;
using System.Runtime.InteropServices;
using System.Reflection;

[assembly: CLSCompliant(true)]
[assembly: ComVisible(false)]
[assembly: NeutralResourcesLanguage("en", UltimateResourceFallbackLocation.Satellite)]

[assembly: AssemblyTitle("Dalnorio.CS.DaliGwDca")]
[assembly: AssemblyCompany("Dalnorio GmbH")]
[assembly: AssemblyProduct("DALNORIO KNX DALI-2 Gateway secure DCA")]
[assembly: AssemblyVersion("1.0.0.1349")]
[assembly: AssemblyCopyright("Copyright © 2023 Dalnorio GmbH")]

//The following GUID is for the ID of the typelib if this project is exposed to COM
[assembly: Guid("6d0c2c49-05c8-41aa-9c9c-c33fcee73178")]

namespace Dratalix.CS.DaliGwDca
{
    internal static class AssemblyInfo
    {
        internal const string AssemblyTitle = "Dalnorio.CS.DaliGwDca";
        internal const string AssemblyCompany = "Dalnorio GmbH";
        internal const string AssemblyProduct = "DALNORIO KNX DALI-2 Gateway secure DCA";
        internal const string AssemblyVersion = "1.0.0.1349";
        internal const string AssemblyCopyright = "Copyright © 2023 Dalnorio GmbH";
        internal const string AppId = "M008E-A01CF";
    }
}
