/*
 * Holds parameter entries of nine value kinds in separate dictionaries, each keyed by a short form
 * of the entry's parameter id, and answers lookups by either full or short id. The list-taking
 * constructor runs the default constructor first, so every dictionary exists before InitCache
 * fills them in a fixed order: color, date, float, IP address, number, raw, restriction, text,
 * time. The first entry met in that order is kept, and its id is parsed into manufacturer,
 * application number, version and fingerprint, which the read-only properties expose. Lookups
 * never change any state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratalix.CS.DaliGwDca
{
	public class ParameterEntrysCache
	{
		//===[Private Fields]============================================
		private bool m_fIsModuleParameter;

		/// <summary>
		/// These four strings stay empty unless at least one entry was cached, since only
		/// InitManufacturerApplicationAndFingerprint overwrites them.
		/// </summary>
		private string m_sManufacturerId;
		private string m_sApplicationNo;
		private string m_sApplicationVersion;
		private string m_sApplicationFingerprint;

		/// <summary>
		/// With one dictionary per value kind, a short id may appear once in each kind without
		/// clashing, but only once within a kind.
		/// </summary>
		private Dictionary<string, ParameterEntryColor> m_dicCacheParametersColor;
		private Dictionary<string, ParameterEntryDate> m_dicCacheParametersDate;
		private Dictionary<string, ParameterEntryFloat> m_dicCacheParametersFloat;
		private Dictionary<string, ParameterEntryIPAddress> m_dicCacheParametersIPAddress;
		private Dictionary<string, ParameterEntryNumber> m_dicCacheParametersNumber;
		private Dictionary<string, ParameterEntryRaw> m_dicCacheParametersRaw;
		private Dictionary<string, ParameterEntryRestriction> m_dicCacheParametersRestriction;
		private Dictionary<string, ParameterEntryText> m_dicCacheParametersText;
		private Dictionary<string, ParameterEntryTime> m_dicCacheParametersTime;

		/// <summary>
		/// Set to the first entry added during InitCache and used only as the source id for the
		/// four metadata strings.
		/// </summary>
		private ParameterEntryBase m_firstParameterEntry;
		//===============================================================

		//===[Public Properties]==================================================================
		public string ManufacturerId { get { return m_sManufacturerId; } }
		public string ApplicationNo { get { return m_sApplicationNo; } }
		public string ApplicationVersion { get { return m_sApplicationVersion; } }
		public string ApplicationFingerprint { get { return m_sApplicationFingerprint; } }

		/// <summary>
		/// The getters return the live dictionaries, so entries a caller adds show up in lookups.
		/// The setters replace what the TryGetParameter methods read but leave the manufacturer and
		/// application strings unchanged.
		/// </summary>
		public Dictionary<string, ParameterEntryColor> CacheParametersColor { get { return m_dicCacheParametersColor; } set { m_dicCacheParametersColor = value; } }
		public Dictionary<string, ParameterEntryDate> CacheParametersDate { get { return m_dicCacheParametersDate; } set { m_dicCacheParametersDate = value; } }
		public Dictionary<string, ParameterEntryFloat> CacheParametersFloat { get { return m_dicCacheParametersFloat; } set { m_dicCacheParametersFloat = value; } }
		public Dictionary<string, ParameterEntryIPAddress> CacheParametersIPAddress { get { return m_dicCacheParametersIPAddress; } set { m_dicCacheParametersIPAddress = value; } }
		public Dictionary<string, ParameterEntryNumber> CacheParametersNumber { get { return m_dicCacheParametersNumber; } set { m_dicCacheParametersNumber = value; } }
		public Dictionary<string, ParameterEntryRaw> CacheParametersRaw { get { return m_dicCacheParametersRaw; } set { m_dicCacheParametersRaw = value; } }
		public Dictionary<string, ParameterEntryRestriction> CacheParametersRestriction { get { return m_dicCacheParametersRestriction; } set { m_dicCacheParametersRestriction = value; } }
		public Dictionary<string, ParameterEntryText> CacheParametersText { get { return m_dicCacheParametersText; } set { m_dicCacheParametersText = value; } }
		public Dictionary<string, ParameterEntryTime> CacheParametersTime { get { return m_dicCacheParametersTime; } set { m_dicCacheParametersTime = value; } }
		//========================================================================================

		//===[Constructors]==================================================================================================================
		public ParameterEntrysCache()
		{
			// Starts with empty strings and empty dictionaries, so on a default-built cache a
			// lookup with any non-null id returns null instead of throwing.
			m_fIsModuleParameter = false;

			m_sManufacturerId = string.Empty;
			m_sApplicationNo = string.Empty;
			m_sApplicationVersion = string.Empty;
			m_sApplicationFingerprint = string.Empty;

			m_dicCacheParametersColor = new Dictionary<string, ParameterEntryColor>();
			m_dicCacheParametersDate = new Dictionary<string, ParameterEntryDate>();
			m_dicCacheParametersFloat = new Dictionary<string, ParameterEntryFloat>();
			m_dicCacheParametersIPAddress = new Dictionary<string, ParameterEntryIPAddress>();
			m_dicCacheParametersNumber = new Dictionary<string, ParameterEntryNumber>();
			m_dicCacheParametersRaw = new Dictionary<string, ParameterEntryRaw>();
			m_dicCacheParametersRestriction = new Dictionary<string, ParameterEntryRestriction>();
			m_dicCacheParametersText = new Dictionary<string, ParameterEntryText>();
			m_dicCacheParametersTime = new Dictionary<string, ParameterEntryTime>();

			m_firstParameterEntry = null;
		}

		/// <summary>
		/// Every list must be non-null, though an empty one is fine. Two entries of the same kind
		/// whose ids end in the same two '_' segments make Dictionary.Add throw ArgumentException
		/// out of this constructor.
		/// </summary>
		public ParameterEntrysCache(bool _fIsModuleParameter,
									List<ParameterEntryColor> _liParametersColor,
									List<ParameterEntryDate> _liParametersDate,
									List<ParameterEntryFloat> _liParametersFloat,
									List<ParameterEntryIPAddress> _liParametersIPAddress,
									List<ParameterEntryNumber> _liParametersNumber,
									List<ParameterEntryRaw> _liParametersRaw,
									List<ParameterEntryRestriction> _liParametersRestriction,
									List<ParameterEntryText> _liParametersText,
									List<ParameterEntryTime> _liParametersTime)
							: this()
		{
			m_fIsModuleParameter = _fIsModuleParameter;
			InitCache(_liParametersColor,
					  _liParametersDate,
					  _liParametersFloat,
					  _liParametersIPAddress,
					  _liParametersNumber,
					  _liParametersRaw,
					  _liParametersRestriction,
					  _liParametersText,
					  _liParametersTime);
		}
		//===================================================================================================================================

		//===[Public Functions]====================================================================================
		public ParameterEntryColor TryGetParameterColor(string _sParameterId)
		{
			// Reduces the id to its short form first, so the full M-314_A-9131-01-1350_P-9131_R-0
			// and the short P-9131_R-0 find the same entry. Returns null when no color entry has
			// that key; a null id throws at Split.
			ParameterEntryColor parameterEntryColor = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryColor parameterEntry = null;
			if (m_dicCacheParametersColor.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryColor = parameterEntry;
			}

			return parameterEntryColor;
		}

		/// <summary>
		/// Same lookup against the date dictionary only: a number entry with the identical id is
		/// not found here, because each kind has its own dictionary.
		/// </summary>
		public ParameterEntryDate TryGetParameterDate(string _sParameterId)
		{
			ParameterEntryDate parameterEntryDate = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryDate parameterEntry = null;
			if (m_dicCacheParametersDate.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryDate = parameterEntry;
			}

			return parameterEntryDate;
		}

		/// <summary>
		/// Returns null rather than throwing when the short id is absent, so callers must check the
		/// result.
		/// </summary>
		public ParameterEntryFloat TryGetParameterFloat(string _sParameterId)
		{
			ParameterEntryFloat parameterEntryFloat = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryFloat parameterEntry = null;
			if (m_dicCacheParametersFloat.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryFloat = parameterEntry;
			}

			return parameterEntryFloat;
		}

		/// <summary>
		/// The short id drops the manufacturer and application segments, so the match depends on
		/// the last two '_' segments alone.
		/// </summary>
		public ParameterEntryIPAddress TryGetParameterIPAddress(string _sParameterId)
		{
			ParameterEntryIPAddress parameterEntryIPAddress = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryIPAddress parameterEntry = null;
			if (m_dicCacheParametersIPAddress.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryIPAddress = parameterEntry;
			}

			return parameterEntryIPAddress;
		}

		/// <summary>
		/// Looks only among number entries and returns null on a miss, like the other
		/// TryGetParameter methods.
		/// </summary>
		public ParameterEntryNumber TryGetParameterNumber(string _sParameterId)
		{
			ParameterEntryNumber parameterEntryNumber = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryNumber parameterEntry = null;
			if (m_dicCacheParametersNumber.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryNumber = parameterEntry;
			}

			return parameterEntryNumber;
		}

		/// <summary>
		/// Returns the cached entry itself, not a copy, so changing its Value changes what later
		/// lookups return.
		/// </summary>
		public ParameterEntryRaw TryGetParameterRaw(string _sParameterId)
		{
			ParameterEntryRaw parameterEntryRaw = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryRaw parameterEntry = null;
			if (m_dicCacheParametersRaw.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryRaw = parameterEntry;
			}

			return parameterEntryRaw;
		}

		/// <summary>
		/// Same short-id reduction and null-on-miss behaviour, applied to the restriction
		/// dictionary.
		/// </summary>
		public ParameterEntryRestriction TryGetParameterRestriction(string _sParameterId)
		{
			ParameterEntryRestriction parameterEntryRestriction = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryRestriction parameterEntry = null;
			if (m_dicCacheParametersRestriction.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryRestriction = parameterEntry;
			}

			return parameterEntryRestriction;
		}

		/// <summary>
		/// An id with only one '_' segment reduces to the empty string, which matches nothing
		/// unless a cached text entry also had an id without '_'.
		/// </summary>
		public ParameterEntryText TryGetParameterText(string _sParameterId)
		{
			ParameterEntryText parameterEntryText = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryText parameterEntry = null;
			if (m_dicCacheParametersText.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryText = parameterEntry;
			}

			return parameterEntryText;
		}

		/// <summary>
		/// Last of the nine lookups; it works like the others on the time dictionary.
		/// </summary>
		public ParameterEntryTime TryGetParameterTime(string _sParameterId)
		{
			ParameterEntryTime parameterEntryTime = null;

			string sParameterIdShort = GetParameterIdShort(_sParameterId);

			ParameterEntryTime parameterEntry = null;
			if (m_dicCacheParametersTime.TryGetValue(sParameterIdShort, out parameterEntry))
			{
				parameterEntryTime = parameterEntry;
			}

			return parameterEntryTime;
		}
		//=========================================================================================================

		//===[Private Functions]=====================================================================================================================================================
		private void InitCache(List<ParameterEntryColor> _liParametersColor,
							   List<ParameterEntryDate> _liParametersDate,
							   List<ParameterEntryFloat> _liParametersFloat,
							   List<ParameterEntryIPAddress> _liParametersIPAddress,
							   List<ParameterEntryNumber> _liParametersNumber,
							   List<ParameterEntryRaw> _liParametersRaw,
							   List<ParameterEntryRestriction> _liParametersRestriction,
							   List<ParameterEntryText> _liParametersText,
							   List<ParameterEntryTime> _liParametersTime)
		{
			// Cleared so that the metadata comes only from the lists passed to this call.
			m_firstParameterEntry = null;

			// The call order decides which entry becomes m_firstParameterEntry: a color entry wins
			// over all others, then date, and so on. Reordering these calls can change the
			// manufacturer and application strings.
			InitCacheParametersColor(_liParametersColor);
			InitCacheParameterEntryDate(_liParametersDate);
			InitCacheParametersFloat(_liParametersFloat);
			InitCacheParametersIPAddress(_liParametersIPAddress);
			InitCacheParametersNumber(_liParametersNumber);
			InitCacheParametersRaw(_liParametersRaw);
			InitCacheParametersRestriction(_liParametersRestriction);
			InitCacheParametersText(_liParametersText);
			InitCacheParametersTime(_liParametersTime);

			// When every list is empty no first entry exists, and the four strings keep their
			// empty defaults.
			if (m_firstParameterEntry != null)
			{
				InitManufacturerApplicationAndFingerprint(m_firstParameterEntry);
			}
		}

		private void InitCacheParametersColor(List<ParameterEntryColor> _liParameters)
		{
			// Count is read without a null check, so a null list throws NullReferenceException
			// here; the early return only skips an empty loop.
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryColor parameterEntry in _liParameters)
			{
				// Called for every entry, but only the first call across all nine kinds stores
				// anything.
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				// Add is used rather than the indexer, so a second entry with the same short id
				// throws instead of replacing the first.
				m_dicCacheParametersColor.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParameterEntryDate(List<ParameterEntryDate> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryDate parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersDate.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersFloat(List<ParameterEntryFloat> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryFloat parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersFloat.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersIPAddress(List<ParameterEntryIPAddress> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryIPAddress parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersIPAddress.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersNumber(List<ParameterEntryNumber> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryNumber parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersNumber.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersRaw(List<ParameterEntryRaw> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryRaw parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersRaw.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersRestriction(List<ParameterEntryRestriction> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryRestriction parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersRestriction.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersText(List<ParameterEntryText> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryText parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersText.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitCacheParametersTime(List<ParameterEntryTime> _liParameters)
		{
			if (_liParameters.Count == 0) { return; }

			foreach (ParameterEntryTime parameterEntry in _liParameters)
			{
				InitFirstParameterEntry(parameterEntry);

				string sParameterIdShort = GetParameterIdShort(parameterEntry);

				m_dicCacheParametersTime.Add(sParameterIdShort, parameterEntry);
			}
		}

		private void InitManufacturerApplicationAndFingerprint(ParameterEntryBase _parameterEntry)
		{
			// For M-314_A-9131-01-1350_P-9131_R-0 the '_' split gives M-314 as the manufacturer
			// id, kept with its prefix, and A-9131-01-1350 as the application segment.
			string[] arSplittedParameterIdPrefix = _parameterEntry.ParameterId.Split('_');
			string sManufacturerPrefix = arSplittedParameterIdPrefix.ElementAt(0);
			string sApplicationPrefix = arSplittedParameterIdPrefix.ElementAt(1);

			// Splitting A-9131-01-1350 on '-' gives A, 9131, 01 and 1350; index 0 is skipped, so
			// the number is 9131, the version 01 and the fingerprint 1350. An id with fewer than
			// two '_' segments or fewer than four '-' parts makes ElementAt throw
			// ArgumentOutOfRangeException.
			string[] arSplittedApplicationPrefix = sApplicationPrefix.Split('-');
			string sApplicationNo = arSplittedApplicationPrefix.ElementAt(1);
			string sApplicationVersion = arSplittedApplicationPrefix.ElementAt(2);
			string sApplicationFingerprint = arSplittedApplicationPrefix.ElementAt(3);

			// Assigned only after all parsing succeeds, so a throw above leaves the previous
			// values in place.
			m_sManufacturerId = sManufacturerPrefix;
			m_sApplicationNo = sApplicationNo;
			m_sApplicationVersion = sApplicationVersion;
			m_sApplicationFingerprint = sApplicationFingerprint;
		}

		private void InitFirstParameterEntry(ParameterEntryBase _parameterEntry)
		{
			// Keeps the earliest entry; later calls leave it unchanged.
			if (m_firstParameterEntry == null)
			{
				m_firstParameterEntry = _parameterEntry;
			}
		}

		/// <summary>
		/// Overload that reads the entry's own ParameterId, so cached keys and lookup keys come
		/// from the same reduction.
		/// </summary>
		private string GetParameterIdShort(ParameterEntryBase _parameterEntry)
		{
			string sParameterId = _parameterEntry.ParameterId;
			string sParameterIdShort = GetParameterIdShort(sParameterId);
			return sParameterIdShort;
		}

		/// <summary>
		/// Public so callers can compute the same key the dictionaries use. Applied to an already
		/// short id it returns that id unchanged: P-9131_R-0 splits into two parts and rejoins as
		/// itself.
		/// </summary>
		public string GetParameterIdShort(string _sParameterId)
		{
			return GetParameterIdShortFromVariablePrefix(_sParameterId);
		}
		
		private string GetParameterIdShortFromVariablePrefix(string _sParameterId)
		{
			string sParameterIdShort = string.Empty;

			//e.g.: M-314_A-9131-01-1350_P-9131_R-0
			string[]arSplittedParameterId = _sParameterId.Split('_');
			// An id without '_' splits into one segment and falls through to the empty string.
			if (arSplittedParameterId.Length >= 2)
			{
				//sRelesedParameterIdPrefix = P-0  or  R-9131  or ...
				string sReleasedParameterIdPrefix = arSplittedParameterId.ElementAt(arSplittedParameterId.Length - 2);
				//sNormalParameterIdPrefix = R-0  or  P-0  or ...
				string sNormalParameterIdPrefix = arSplittedParameterId.ElementAt(arSplittedParameterId.Length - 1);

				// Only the last two segments are kept, so entries whose ids differ only in
				// manufacturer or application share a key within a kind.
				sParameterIdShort = sReleasedParameterIdPrefix + "_" + sNormalParameterIdPrefix;
			}

			return sParameterIdShort;
		}
		//============================================================================================================================================================================
	}
}
