/*
 * Reads and writes the group configuration of one DALI system: a group count plus two 256-byte raw
 * parameters, the empty-container table and the group-assignment table. Getters fetch the raw
 * bytes and split them into 32 eight-byte entries with the static CreateListFrom methods. Setters
 * pack the entries back into a 256-byte buffer with the CreateByteArrayFrom methods before
 * writing. A read that returns null or a write that returns false raises
 * EtsDatabaseParameterExcpetion carrying the parameter id. GetDaliGroup hands out per-group views
 * that share the same manager and system number.
 */
using System;
using System.Collections.Generic;
using Dratalix.CS.DaliGwDca.Exceptions;
using Dratalix.CS.DaliGwDca.Events;
using Dratalix.Knx.Ets.Sdk;

namespace Dratalix.CS.DaliGwDca
{
	public class DeviceParameterDaliGroups : DeviceParameterDaliSystemBase, IDeviceParameterDaliGroups
	{
        #region Properties

		public Byte Count { get { return GetCount(); } }

		public List<EmptyContainerTable> EmptyContainers
		{
			get { return GetEmptyContainers(); }
			set { SetEmptyContainers(value); }
		}

		public List<GroupAssignmentTable> GroupAssignments
		{
			get { return GetGroupAssignments(); }
			set { SetGroupAssignments(value); }
		}

		#endregion


		public DeviceParameterDaliGroups(IParameterManager _parameterManager, UInt32 _nSystemNumber)
			: base(_parameterManager, _nSystemNumber, DbConst.nPARA_ID_SYSTEM_OFFSET)
		{
		}

        #region Private methods

		/// <summary>
		/// Count is read on every property access; a missing value throws rather than returning
		/// zero.
		/// </summary>
		Byte GetCount()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_CONFIG_GROUPS_COUNT);

			Byte? bValue = Parameters.GetParameterValueUInt08(nParameterId);

			if (bValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}

			return bValue.Value;	
		}

		List<EmptyContainerTable> GetEmptyContainers()
		{
			List<EmptyContainerTable> liEmptyContainers = new List<EmptyContainerTable>();
            UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_EMPTY_CONTAINER);
            // Requests 256 bytes, the exact size CreateListFromEmptyContainers needs; a shorter
            // result would make it throw ArgumentOutOfRangeException.
            Byte[] baValue = m_parameterManager.GetParameterValueRaw(256, nParameterId);
			if (baValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
            liEmptyContainers = CreateListFromEmptyContainers(baValue);

			return liEmptyContainers;
		}

		void SetEmptyContainers(List<EmptyContainerTable> _liEmptyContainers)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_EMPTY_CONTAINER);

            // The setter always writes the full 256-byte buffer, so table space not covered by the
            // list is stored as zero bytes rather than left unchanged.
            Byte[] baEmptyContainers = CreateByteArrayFromEmptyContainers(_liEmptyContainers);

			if (Parameters.SetParameterValueRaw(baEmptyContainers, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		List<GroupAssignmentTable> GetGroupAssignments()
		{
            List<GroupAssignmentTable> liGroupAssignments = new List<GroupAssignmentTable>();
            UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_GROUP_ASSIGNMENTS);
            // Same 256-byte size as the empty-container table; both tables are decoded as 32
            // entries of 8 bytes.
            Byte[] baValue = m_parameterManager.GetParameterValueRaw(256, nParameterId);
			if (baValue == null)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
            liGroupAssignments = CreateListFromGroupAssignments(baValue);

			return liGroupAssignments;
		}

		void SetGroupAssignments(List<GroupAssignmentTable> _liGroupAssignments)
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_GROUP_ASSIGNMENTS);

			Byte[] baGroupAssignments = CreateByteArrayFromGroupAssignments(_liGroupAssignments);

			if (Parameters.SetParameterValueRaw(baGroupAssignments, nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

    #endregion

    #region Private static converting methods

    public static Byte[] CreateByteArrayFromEmptyContainers(List<EmptyContainerTable> _liEmptyContainers)
    {
			if (_liEmptyContainers == null)
			{
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_liEmptyContainers"));
			}

            // The buffer starts zero-filled and entries are packed back to back in list order. If
            // their total length passes 256 bytes, Array.Copy throws ArgumentException. Example:
            // if each entry yields 8 bytes, three entries fill bytes 0..23 and bytes 24..255 stay
            // zero.
            Byte[] baEmptyContainers = new Byte[256];
            Int32 nIndex = 0;
            foreach (EmptyContainerTable emptyContainerTable in _liEmptyContainers)
            {
                Byte[] baItem = emptyContainerTable.GetBigEndianArray();
                Array.Copy(baItem, 0, baEmptyContainers, nIndex, baItem.Length);

                nIndex += baItem.Length;
            }

            return baEmptyContainers;
    }

    public static Byte[] CreateByteArrayFromGroupAssignments(List<GroupAssignmentTable> _liGroupAssignments)
    {
			if (_liGroupAssignments == null)
			{
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_liGroupAssignments"));
			}

            // Same packing as the empty containers, but each entry goes through
            // CreateByteArrayFromGroupAssignmentTable, which rejects a null entry with
            // ArgumentNullException.
            Byte[] baGroupAssignments = new Byte[256];
            Int32 nIndex = 0;
            foreach (GroupAssignmentTable groupAssignmentTable in _liGroupAssignments)
            {
                Byte[] baItem = CreateByteArrayFromGroupAssignmentTable(groupAssignmentTable);
                Array.Copy(baItem, 0, baGroupAssignments, nIndex, baItem.Length);

                nIndex += baItem.Length;
            }

            return baGroupAssignments;
    }

    public static Byte[] CreateByteArrayFromGroupAssignmentTable(GroupAssignmentTable _groupAssignmentTable)
    {
			if (_groupAssignmentTable == null)
			{
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_groupAssignmentTable"));
			}

			return _groupAssignmentTable.GetBigEndianArray();
    }

    public static List<EmptyContainerTable> CreateListFromEmptyContainers(Byte[] _baValue)
    {
		  // Only the first 256 bytes are decoded. Longer arrays are accepted and the rest is
		  // ignored; shorter ones are rejected below.
		  const UInt32 iLength = 256;

			if (_baValue == null)
			{
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_baValue"));
			}
			if (_baValue.Length < iLength)
			{
				throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", "Length", _baValue.Length));
			}

			List<EmptyContainerTable>      liEmptyContainers = new List<EmptyContainerTable>();

			UInt32                         iLoopIndex        = 0;
			while (iLoopIndex < iLength)
			{
				// Each 8-byte slice is reversed before construction, so the entry's constructor
				// receives stored byte 7 first and stored byte 0 last.
				UInt32       iItemLength  = 8;
				Byte[]       baItemValue  = new Byte[iItemLength];
				Array.Copy(_baValue, (Int64)iLoopIndex, baItemValue, 0, (Int32)iItemLength);
				Array.Reverse(baItemValue);
				EmptyContainerTable emptyContainerTable = new EmptyContainerTable(baItemValue);
				liEmptyContainers.Add(emptyContainerTable);
				// The loop runs 256 / 8 = 32 times, so the returned list always holds exactly 32
				// entries, whatever their content.
				iLoopIndex       += iItemLength;
			}

        return liEmptyContainers; 
    }

    public static List<GroupAssignmentTable> CreateListFromGroupAssignments(Byte[] _baValue)
    {
		  const UInt32 iLength = 256;

			if (_baValue == null)
			{
				throw new ArgumentNullException(String.Format("Argument is not valid. ['{0}' must not be 'null']", "_baValue"));
			}
			if (_baValue.Length < iLength)
			{
				throw new ArgumentOutOfRangeException(String.Format("Argument is out of range. [{0} = {1}]", "Length", _baValue.Length));
			}

			List<GroupAssignmentTable>      liGroupAssignments = new List<GroupAssignmentTable>();

			UInt32                         iLoopIndex         = 0;
			while (iLoopIndex < iLength)
			{
				// Uses the same 32 slices of 8 bytes as CreateListFromEmptyContainers, each
				// reversed before it becomes a GroupAssignmentTable.
				UInt32       iItemLength  = 8;
				Byte[]       baItemValue  = new Byte[iItemLength];
				Array.Copy(_baValue, (Int64)iLoopIndex, baItemValue, 0, (Int32)iItemLength);
				Array.Reverse(baItemValue);
				GroupAssignmentTable groupAssignmentTable = new GroupAssignmentTable(baItemValue);
				liGroupAssignments.Add(groupAssignmentTable);
				iLoopIndex       += iItemLength;
			}

        return liGroupAssignments; 
    }
	#endregion

        #region Public methods

        /// <summary>
        /// Only builds a view for the given group number; nothing here checks the number against
        /// Count.
        /// </summary>
        public IDeviceParameterDaliGroup GetDaliGroup(UInt32 _nNumber)
        {
			return new DeviceParameterDaliGroup(m_parameterManager, SystemNumber, _nNumber);
        }

		public void ResetToDefault()
		{
		}

		/// <summary>
		/// Restores the stored default of the empty-container table through the parameter manager;
		/// a false result throws with the id.
		/// </summary>
		public void SetEmptyContainerToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_EMPTY_CONTAINER);
			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}

		/// <summary>
		/// Does the same for the group-assignment table.
		/// </summary>
		public void SetGroupAssignmentsToDefault()
		{
			UInt32 nParameterId = GetParameterId(DbConst.nPARA_ID_GROUP_ASSIGNMENTS);
			if (Parameters.SetParameterDefaultValue(nParameterId) == false)
			{
				throw new EtsDatabaseParameterExcpetion(nParameterId);
			}
		}
        #endregion
    }
}
