/*
 * Groups the info sub-models (channels, gyro, integrals, output, governor and autostab), all built
 * on the same get/set interface with this object as their parent. It also keeps one snapshot of
 * tagged short values. RefreshValues replaces the snapshot in one step, and readers such as
 * ServoVoltage pull single values from it through GetCachedValue. Both paths share one lock.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Maestro.Interface.Communication;

namespace Maestro.Interface.Models.Info
{
    public class Info : ModelBase
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Channels _channels;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Governor _governor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Gyro _gyro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Integrals _integrals;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Models.Maestro _maestro;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Output _output;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Autostab _autostab;

        /// <summary>
        /// Null until the first successful refresh; it is replaced whole and never edited in place.
        /// </summary>
        private IDictionary<InfoTag, short> _cache;

        private readonly object _cacheLock = new object();

        public Info(IGetSetValue getSetInterface, Models.Maestro parent)
            : base(getSetInterface, parent)
        {
            _maestro = parent;

            _channels = new Channels(getSetInterface, this);
            _gyro = new Gyro(getSetInterface, this);
            _integrals = new Integrals(getSetInterface, this);
            _output = new Output(getSetInterface, this);
            _governor = new Governor(getSetInterface, this);
            _autostab = new Autostab(getSetInterface, this);
        }

        public Autostab Autostab
        {
            get { return _autostab; }
        }

        public Governor Governor
        {
            get { return _governor; }
        }

        public Models.Maestro Maestro
        {
            get { return _maestro; }
        }

        public Output Output
        {
            get { return _output; }
        }

        public Integrals Integrals
        {
            get { return _integrals; }
        }

        public Gyro Gyro
        {
            get { return _gyro; }
        }

        public Channels Channels
        {
            get { return _channels; }
        }

        /// <summary>
        /// The fetch runs inside the lock, so concurrent refreshes run one after another and
        /// readers wait while a fetch is in progress. A null result keeps the previous snapshot.
        /// </summary>
        public void RefreshValues()
        {
            IDictionary<InfoTag, short> infos;
            lock (_cacheLock)
            {
                infos = Interface.GetInfos();
                if (infos == null)
                    return;
                _cache = infos;
            }
        }

        public ushort ServoVoltage
        {
            // The short is reinterpreted as unsigned, so a raw -1 reads as 65535.
            get { return (ushort) GetCachedValue(InfoTag.ServoVoltage); }
        }

        /// <summary>
        /// Returns 0 both before any refresh and for a tag absent from the snapshot, so a 0 cannot
        /// be told apart from a real zero reading.
        /// </summary>
        public short GetCachedValue(InfoTag tag)
        {
            lock (_cacheLock)
            {
                if (_cache == null || !_cache.ContainsKey(tag))
                    return 0;
                return _cache[tag];
            }
        }
    }
}
