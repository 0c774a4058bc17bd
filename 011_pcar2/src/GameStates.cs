/*
 * Wraps one copied byte buffer and exposes twelve read-only properties, each returning a Nodes
 * object built from that buffer. Each property builds its node the first time it is read, stores
 * it in the matching field, and returns the stored instance on every later read. The buffer is
 * copied once in the constructor and never changed here, so all nodes are built from the same
 * bytes whatever order the properties are read in.
 */
using System;

namespace pcar2
{
    public class GameStates
    {
        /// <summary>
        /// These cache fields stay null until their property is first read; nothing here resets
        /// them afterwards.
        /// </summary>
        Nodes.VersionNumber _versionNumber;
        Nodes.CarState _carState;
        Nodes.CarDamage _carDamage;
        Nodes.VehicleInformation _vehicleInformation;
        Nodes.State _state;
        Nodes.AdditionalCarVariables _additionalCarVariables;
        Nodes.ParticipantInfo _participsntInfo;
        Nodes.UnfilteredInput _unfilteredInput;
        Nodes.Timings _timings;
        Nodes.Flags _flags;
        Nodes.PitInfo _pitInfo;
        Nodes.EventInformation _eventInformation;
        /// <summary>
        /// This is the instance's own copy, and this same array is passed to every node
        /// constructor.
        /// </summary>
        byte[] _data;


        ~GameStates()
        {
        }
        /// <summary>
        /// A null Data throws at Data.Length before any field is set. An empty array gives a
        /// zero-length copy, and what each node does with it is decided in its own constructor.
        /// </summary>
        public GameStates(byte[] Data)
        {
            _data = new byte[Data.Length];
            // Because the bytes are copied, the caller may reuse or overwrite its own array after
            // construction without changing nodes that are created later.
            Array.Copy(Data, _data, Data.Length);
        }

        public Nodes.VersionNumber versionNumber
        {
            get
            {
                // Checking for null first means the node is built at most once on a single thread,
                // and repeated reads return the same object; every property below follows this
                // pattern.
                if (_versionNumber == null)
                {
                    _versionNumber = new Nodes.VersionNumber(_data);
                }
                return _versionNumber;
            }
        }

        public Nodes.CarState carState
        {
            get
            {
                if (_carState == null)
                {
                    _carState = new Nodes.CarState(_data);
                }
                return _carState;
            }
        }

        public Nodes.CarDamage carDamage
        {
            get
            {
                if (_carDamage == null)
                {
                    _carDamage = new Nodes.CarDamage(_data);
                }
                return _carDamage;
            }
        }

        public Nodes.VehicleInformation vehicleInformation
        {
            get
            {
                if (_vehicleInformation == null)
                {
                    _vehicleInformation = new Nodes.VehicleInformation(_data);
                }
                return _vehicleInformation;
            }
        }

        public Nodes.State state
        {
            get
            {
                if (_state == null)
                {
                    _state = new Nodes.State(_data);
                }
                return _state;
            }
        }

        public Nodes.AdditionalCarVariables additionalCarVariables
        {
            get
            {
                if (_additionalCarVariables == null)
                {
                    _additionalCarVariables = new Nodes.AdditionalCarVariables(_data);
                }
                return _additionalCarVariables;
            }
        }

        public Nodes.ParticipantInfo participantInfo
        {
            get
            {
                if (_participsntInfo == null)
                {
                    _participsntInfo = new Nodes.ParticipantInfo(_data);
                }
                return _participsntInfo;
            }
        }

        public Nodes.UnfilteredInput unfilteredinput
        {
            get
            {
                if (_unfilteredInput == null)
                {
                    _unfilteredInput = new Nodes.UnfilteredInput(_data);
                }
                return _unfilteredInput;
            }
        }

        public Nodes.Timings timings
        {
            get
            {
                if (_timings == null)
                {
                    _timings = new Nodes.Timings(_data);
                }
                return _timings;
            }
        }

        public Nodes.Flags flags
        {
            get
            {
                if (_flags == null)
                {
                    _flags = new Nodes.Flags(_data);
                }
                return _flags;
            }
        }

        public Nodes.PitInfo pitInfo
        {
            get
            {
                if (_pitInfo == null)
                {
                    _pitInfo = new Nodes.PitInfo(_data);
                }
                return _pitInfo;
            }
        }

        public Nodes.EventInformation eventInformation
        {
            get
            {
                if (_eventInformation == null)
                {
                    // As with the other properties, the cached node is never replaced, so an
                    // instance only ever reflects the bytes it was constructed with.
                    _eventInformation = new Nodes.EventInformation(_data);
                }
                return _eventInformation;
            }
        }
    }
}
