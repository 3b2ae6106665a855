/*
 * Two read-only value holders: one bundles a device, a project and a file path, and the other
 * carries a success flag and an error text. Each class sets its fields only in its constructor and
 * exposes them through getter-only properties.
 */
using Dratalix.Knx.Ets.Sdk.Project;
using System;

namespace Dratalix.CS.DaliGwDca
{
    public class ImportDataWorkerArgs
    {
        private IDevice m_device = null;
        private IProject m_project = null;
        private string m_sFileNameWithPath = null;

        public IDevice Device
        {
            get { return m_device; }
        }

        public IProject Project
        {
            get { return m_project; }
        }

        public string FileNameWithPath
        {
            get { return m_sFileNameWithPath; }
        }

        /// <summary>
        /// Arguments are stored as given, with no null or path checks, so the getters return
        /// exactly what the caller passed.
        /// </summary>
        public ImportDataWorkerArgs(IDevice _device, IProject _project, string _sFileNameWithPath)
        {
            m_device = _device;
            m_project = _project;

            m_sFileNameWithPath = _sFileNameWithPath;
        }
    }

    //
    // Results
    //

    public class ImportDataWorkerResult
    {
        private bool m_fSuccess = false;
        private String m_sLastError = null;

        public bool Success
        {
            get { return m_fSuccess; }
        }

        public String LastError
        {
            get { return m_sLastError; }
        }

        /// <summary>
        /// The flag and message are independent, so nothing enforces a message when Success is
        /// false.
        /// </summary>
        public ImportDataWorkerResult(bool _fSuccess, String _sLastError)
        {
            m_fSuccess = _fSuccess;
            m_sLastError = _sLastError;
        }
    }
}
