/*
 * A DALI device slot that belongs to a group and holds a short address, with or without a real
 * device assigned to it. AssignRealDevice first writes the container's short address into the real
 * device. It then copies the device's names, error flag, instance number, long address and state
 * into the inherited fields, and moves the commissioning and assignment states forward. While a
 * device is assigned, the Name and AssignedName getters pull from it and the setters push to it,
 * so both objects agree. DeAssignRealDevice and Commission change only the commissioning state,
 * the state and the device link.
 */
using Mvvm.Framework;
using System;
using System.ComponentModel;

namespace Dratalix.CS.DaliGwDca
{
	#region (public class) DaliRealDeviceContainer

	public class DaliRealDeviceContainer : DaliBaseDevice, IDaliRealDeviceContainer, INotifyPropertyChanged
	{
		#region - Private Fields -

		/// <summary>
		/// Returned unchanged while no device is assigned; while one is, every read replaces it
		/// with the device's AssignedName.
		/// </summary>
		private string m_sAssignedName; //Container part
		private IDaliGroup m_daliGroup; //Container
		/// <summary>
		/// Null means the slot is empty: IsAssigned, UpdateStateAssigned and the name accessors all
		/// branch on this one field.
		/// </summary>
		private IDaliRealDevice m_daliRealDevice; //Container

		#endregion


		#region - Public Properties -

		public string Name //Container part
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		public string AssignedName //Container part
		{
			get { return GetAssignedName(); }
			set { SetAssignedName(value); }
		}

		public EnumDaliDeviceCategory DaliDeviceCategory
		{
			// Fixed category: every instance reports itself as a container, whatever device it
			// holds.
			get { return EnumDaliDeviceCategory.dcRealDeviceContainer; }
		}

		public IDaliGroup DaliGroup //Container
		{
			get { return m_daliGroup; }
		}

		public IDaliRealDevice DaliRealDevice
		{
			get { return m_daliRealDevice; }
		}

		public bool IsAssigned //Container
		{
			get { return m_daliRealDevice != null; }
		}

		#endregion


		#region - All Constructors and Destructors -

		/// <summary>
		/// Starts an empty slot whose assigned name mirrors whatever name the base constructor set.
		/// </summary>
		public DaliRealDeviceContainer()
			: base()
		{
			m_sAssignedName = base.Name;
			m_daliGroup = null;
			m_daliRealDevice = null;
		}

		/// <summary>
		/// Builds an empty, unselected, not-commissioned slot with invalid instance number and long
		/// address, keeping only name, short address and group.
		/// </summary>
		public DaliRealDeviceContainer(string _sName, byte _bShortAddress, IDaliGroup _daliGroup)
			: this(_sName, false, DaliConst.nINSTANCE_NUMBER_INVALID, _bShortAddress, DaliConst.nLONG_ADDRESS_INVALID, EnumDaliDeviceState.dsNotAssigned, EnumDaliDeviceCommissioningState.dcsNotCommissioned, false, _daliGroup, null)
		{
		}

		public DaliRealDeviceContainer(string _sName, bool _fError, UInt32 _nInstanceNumber, byte _bShortAddress, UInt32 _nLongAddress, EnumDaliDeviceState _eState, EnumDaliDeviceCommissioningState _eCommissioningState, bool _fIsSelected, IDaliGroup _daliGroup, IDaliRealDevice _daliRealDevice)
			: base(_sName, _fError, _nInstanceNumber, _bShortAddress, _nLongAddress, _eState, _eCommissioningState, _fIsSelected)
		{
			m_sAssignedName = _sName;
			m_daliGroup = _daliGroup;
			m_daliRealDevice = _daliRealDevice;

			// AssignRealDevice then overwrites the name, error, instance number, long address and
			// state passed above with the device's own values.
			if (_daliRealDevice != null)
			{ //Container part
				AssignRealDevice(_daliRealDevice);
			}
		}

		public DaliRealDeviceContainer(IDaliGroup _daliGroup, IDaliRealDevice _daliRealDevice, byte _bShortAddress)
			: base(_daliRealDevice)
		{
			if (_daliGroup == null)
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliGroup"));

			if (_daliRealDevice == null)
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDevice"));

			BeginUpdate();

			// A new Guid replaces any ID the base constructor set, so the container has its own
			// identity apart from the device.
			m_gID = Guid.NewGuid();

			// Must be set before AssignRealDevice, which reads ShortAddress to write it into the
			// real device.
			ShortAddress = _bShortAddress;
			IsSelected = false;

			m_daliGroup = _daliGroup;

			AssignRealDevice(_daliRealDevice);

			EndUpdate();
		}

		public DaliRealDeviceContainer(IDaliRealDeviceContainer _daliRealDeviceContainer)
			: base(_daliRealDeviceContainer)
		{
			if (_daliRealDeviceContainer == null)
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDeviceContainer"));

			// The group and device references are shared with the source container, not
			// duplicated.
			m_daliGroup = _daliRealDeviceContainer.DaliGroup;

			// Re-assigning writes this copy's short address into the same real device object the
			// source holds.
			if (_daliRealDeviceContainer.DaliRealDevice != null)
				AssignRealDevice(_daliRealDeviceContainer.DaliRealDevice);
		}

		#endregion

		
		#region - Public Methods -

		//Container
		public void AssignRealDevice(IDaliRealDevice _daliRealDevice)
		{
			if (_daliRealDevice == null)
				throw new ArgumentNullException(string.Format("Argument is not valid. ['{0}' must not be 'null']", "_daliRealDevice"));

			// Runs before BeginUpdate, inside the real device's own transaction, and uses the
			// container's current ShortAddress.
			SetShortAddressOfDaliRealDevice(_daliRealDevice, ShortAddress); //Muss hier stattfinden, damit bereists hier Kopie des RealDevice verändert wird

			BeginUpdate();

			m_daliRealDevice = _daliRealDevice; //Container part

			// SetName finds m_daliRealDevice already set, but the device name equals the value, so
			// nothing is written back.
			Name = _daliRealDevice.Name;
			AssignedName = _daliRealDevice.AssignedName;

			Error = _daliRealDevice.Error;
			InstanceNumber = _daliRealDevice.InstanceNumber;
			LongAddress = _daliRealDevice.LongAddress;
			State = _daliRealDevice.State;
			IsSelected = false;

			// A container already dcsCommissioned stays so; any other state, e.g.
			// dcsNotCommissioned, becomes dcsCommissioningRequired.
			UpdateCommissioningStateWhenAssigned(_daliRealDevice);

			UpdateStateAssigned(); //Set state to assigned

			EndUpdate();
		}

		private void SetShortAddressOfDaliRealDevice(IDaliRealDevice _daliRealDevice, byte _bShortAddress)
		{
			_daliRealDevice.BeginTransaction();
			_daliRealDevice.AssignedShortAddress = _bShortAddress;
			_daliRealDevice.EndTransaction();
		}

		/// <summary>
		/// Copies the device's commissioning state when assigned, or resets to not commissioned
		/// when empty.
		/// </summary>
		public void Commission()
		{
			//Container part
			UpdateCommissioningStateWhenComissioned();
		}

		//Container
		public void DeAssignRealDevice()
		{
			//Container part
			UpdateCommissioningStateWhenDeAssigned();

			// Cleared after the commissioning reset; Name and AssignedName keep the last device's
			// values.
			m_daliRealDevice = null;

			UpdateStateAssigned(); //Set state to not assigned
		}

		#endregion


		#region - Container Part -

		private void UpdateCommissioningStateWhenAssigned(IDaliRealDevice _daliRealDeviceToAssign)
		{
			if (CommissioningState != EnumDaliDeviceCommissioningState.dcsCommissioned)
			{
				CommissioningState = EnumDaliDeviceCommissioningState.dcsCommissioningRequired;
			}
		}

		private void UpdateCommissioningStateWhenDeAssigned()
		{
			CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
		}

		private void UpdateCommissioningStateWhenComissioned()
		{
			if (IsAssigned) //Container
			{
				// The container takes the device's state as it is, so an uncommissioned device
				// leaves the container uncommissioned.
				CommissioningState = DaliRealDevice.CommissioningState; //Container
			}
			else
			{
				CommissioningState = EnumDaliDeviceCommissioningState.dcsNotCommissioned;
			}
		}

		private string GetName()
		{
			if (IsAssigned)
			{ //Hält alle Infos bezogen auf den Namen immer aktuell, wenn DaliRealDevice zugeordnet ist
				// The refresh goes through InitName, so the write is wrapped in
				// BeginUpdate/EndUpdate.
				if (base.Name != m_daliRealDevice.Name)
				{
					InitName(m_daliRealDevice.Name);
				}
			}

			return base.Name;
		}

		private void InitName(string _sName)
		{
			BeginUpdate();

			base.Name = _sName;

			EndUpdate();
		}

		private void SetName(string _sName)
		{
			// The container's own name is set first; the device is written only when its name
			// differs, avoiding a redundant set.
			base.Name = _sName;

			if (IsAssigned)
			{
				if (m_daliRealDevice.Name != _sName)
				{
					m_daliRealDevice.Name = _sName;
				}
			}
		}

		private string GetAssignedName()
		{
			if (IsAssigned)
			{ //Hält alle Infos bezogen auf den Namen immer aktuell, wenn DaliRealDevice zugeordnet ist
				if (m_sAssignedName != m_daliRealDevice.AssignedName)
				{
					m_sAssignedName = m_daliRealDevice.AssignedName;
				}
			}

			return m_sAssignedName;
		}

		private void SetAssignedName(string _sName)
		{
			// A change notification is raised only on an actual change; the device is compared and
			// updated separately.
			if (m_sAssignedName != _sName)
			{
				m_sAssignedName = _sName;
				NotifyPropertyChanged("AssignedName");
			}

			if (IsAssigned)
			{
				if (m_daliRealDevice.AssignedName != _sName)
				{
					m_daliRealDevice.AssignedName = _sName;
				}
			}
		}

		private void UpdateStateAssigned()
		{
			// Derives the state solely from whether a device is linked.
			if (IsAssigned)
			{
				State = EnumDaliDeviceState.dsAssigned;
			}
			else
			{
				State = EnumDaliDeviceState.dsNotAssigned;
			}
		}

		#endregion
	}

	#endregion
}
