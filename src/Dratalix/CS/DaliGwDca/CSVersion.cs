using System;
using System.Linq;
using System.Reflection;

namespace Dratalix.CS.DaliGwDca {
    /// <summary>
    /// CSVersion
    /// Allgemeine Version des Moduls.
    /// </summary>
    public static class CSVersion {

        /// <summary>
        /// GetEtsVersion
        /// </summary>
        /// <returns>Version von ETS. Null, wenn die ETS-Version nicht ermittelbar ist.</returns>
        public static Version GetEtsVersion() {
            // GetEntryAssembly returns null when the process was started from unmanaged code. In
            // that case the null goes on to the caller.
            Version versionEts = null;
            Assembly assemblyEts = Assembly.GetEntryAssembly();
            if (assemblyEts != null) {
                versionEts = assemblyEts.GetName().Version;
            }
            return versionEts;
        }

        /// <summary>
        /// GetMajorEtsVersion
        /// </summary>
        /// <returns>Branch von ETS. -1, wenn die ETS-Version nicht ermittelbar ist.</returns>
        public static int GetMajorEtsVersion() {
            // -1 means the ETS version could not be found. Otherwise only the major part is kept,
            // e.g. 5.7.1234.0 gives 5.
            int nBranchEts = -1;
            Version versionEts = GetEtsVersion();
            if (versionEts != null) {
                nBranchEts = versionEts.Major;
            }
            return nBranchEts;
        }

        /// <summary>
        /// Überprüft, ob die verwendete Version des ETS-SDK Assemblies zu der referenzierten Version passt.
        /// </summary>
        /// <param name="_expectedEtsVersion">Erwartete Version des ETS-Assemblies (für die Fehlerbehandlung)</param>
        /// <param name="_actualEtsVersion">Aktuell verwendete Version des ETS-Assemblies (für die Fehlerbehandlung)</param>
        /// <returns>True, wenn die erforderliche ETS-Version vorhanden ist.</returns>
        public static bool CheckEtsSdkVersion(out Version _expectedEtsVersion, out Version _actualEtsVersion) {
            bool fRet = true;
            Version actualEtsVersion = GetAssemblyByName("Knx.Ets.Sdk").GetName().Version;
            Version expectedEtsVersion = GetReferencedAssemblyNameByName("Knx.Ets.Sdk").Version;

            if (expectedEtsVersion > actualEtsVersion) {
                fRet = false;
            }

            // Both out values are set whether the check passes or fails, so the caller can report
            // them.
            _expectedEtsVersion = expectedEtsVersion;
            _actualEtsVersion = actualEtsVersion;
            return fRet;
        }

        /// <summary>
        /// GetAssemblyByName
        /// </summary>
        /// <param name="_sAssemblyName"></param>
        /// <returns></returns>
        private static Assembly GetAssemblyByName(string _sAssemblyName) {
            // SingleOrDefault yields null when no loaded assembly has this name, and throws when
            // several do.
            return AppDomain.CurrentDomain.GetAssemblies().
                  SingleOrDefault(assembly => assembly.GetName().Name == _sAssemblyName);
        }

        /// <summary>
        /// GetReferencedAssemblyNameByName
        /// </summary>
        /// <param name="_sReferencedAssemblyName"></param>
        /// <returns></returns>
        private static AssemblyName GetReferencedAssemblyNameByName(string _sReferencedAssemblyName) {
            return Assembly.GetExecutingAssembly().GetReferencedAssemblies().
                  SingleOrDefault(assemblyName => assemblyName.Name == _sReferencedAssemblyName);
        }
    }
}
