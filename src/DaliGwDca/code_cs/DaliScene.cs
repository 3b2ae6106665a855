/*
 * Models a DALI scene as a change-notifying, undo-aware record that holds a name, a scene number
 * and a KNX scene number, and is identified by a Guid. Each setter stores a new value and raises a
 * property-change notification only when the value differs. Identity, equality, hashing and
 * ordering all rest on the Guid, not on the editable fields.
 */
using System;
using System.Collections.Generic;

using Mvvm.Framework;

namespace Dratalix.CS.DaliGwDca
{
    public interface IDaliScene : IModifyableTransaction, IComparable<IDaliScene>
    {
        Guid ID { get; }

        [Undoable]
        string Name { get; set; }
        [Undoable]
        byte Number { get; set; }
        [Undoable]
        byte KnxSceneNumber { get; set; }

        bool IsActive { get; }
    }

    public class DaliScene : ModifyableTransaction, IDaliScene
    {
        protected Guid              m_gID;
        #region properties

        private string m_sName;
        private byte m_bNumber;
        private byte m_bKnxSceneNumber;

        // read-only:
        public Guid ID { get { return m_gID; } }
        public string Name
        {
            get { return m_sName; }
            set { SetName( value ); }
        }

        public byte Number
        {
            get { return m_bNumber; }
            set { SetNumber( value ); }
        }
        public byte KnxSceneNumber
        {
            get { return m_bKnxSceneNumber; }
            set { SetKnxSceneNumber( value ); }
        }

        /// <summary>
        /// A KNX scene number of 0 marks the scene inactive, and any value from 1 to 255 makes it
        /// active.
        /// </summary>
        public bool IsActive { get { return (m_bKnxSceneNumber != 0); } }

        #endregion properties

        #region c'tors

        /// <summary>
        /// The default scene has an empty name and both numbers set to 0, so it starts inactive but
        /// still gets a fresh Guid.
        /// </summary>
        public DaliScene()
            : this(string.Empty, 0, 0)
        {
        }

        public DaliScene(string _sName, byte _bNumber, byte _bKnxSceneNumber)
            : base()
        {
            m_gID = Guid.NewGuid();
            m_sName = _sName;
            m_bNumber = _bNumber;
            m_bKnxSceneNumber = _bKnxSceneNumber;
        }

        /// <summary>
        /// Copying keeps the source's ID, so the copy compares equal to the original and hashes the
        /// same.
        /// </summary>
        public DaliScene(IDaliScene _daliScene)
        {
            m_gID               = _daliScene.ID;
            m_sName             = _daliScene.Name;
            m_bNumber           = _daliScene.Number;
            m_bKnxSceneNumber   = _daliScene.KnxSceneNumber;
        }

        #endregion c'tors

        #region IComparable<T> view

        /// <summary>
        /// The argument's ID is compared against this one, so a sort runs in descending ID order. A
        /// null argument sorts before this scene.
        /// </summary>
        public int CompareTo(IDaliScene _daliScene)
        {
            if (_daliScene == null) {
                return 1;
            }

            return _daliScene.ID.CompareTo(ID);
        }
        #endregion IComparable<T> view

        #region object

        /// <summary>
        /// Only DaliScene instances can match, so another IDaliScene implementation with the same
        /// ID is not equal.
        /// </summary>
        public override bool Equals(Object _daliScene)
        {
            var rhs = _daliScene as DaliScene;

            return (rhs != null) && EqualityComparer<Guid>.Default.Equals(ID, rhs.ID);
        }

        public override int GetHashCode()
        {
            return ID.GetHashCode ();
        }
        #endregion object

        private void SetName( string _sName ) 
        {
            if (m_sName == _sName) {
                return;
            }
            m_sName = _sName;
            NotifyPropertyChanged( "Name" );
        }

        private void SetNumber( byte _bNumber ) 
        {
            if (m_bNumber == _bNumber) {
                return;
            }
            m_bNumber = _bNumber;
            NotifyPropertyChanged( "Number" );
        }

        private void SetKnxSceneNumber( byte _bKnxSceneNumber ) 
        {
            if (m_bKnxSceneNumber == _bKnxSceneNumber) {
                return;
            }
            m_bKnxSceneNumber = _bKnxSceneNumber;
            NotifyPropertyChanged( "KnxSceneNumber" );
        }
    }
}
