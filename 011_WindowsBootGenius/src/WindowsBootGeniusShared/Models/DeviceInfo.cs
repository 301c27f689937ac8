/*
 * Bindable model of one disk or drive, holding its index, name, drive root, identifier, size,
 * type, writability, error code and selection flag. Each setter ignores an unchanged value and
 * otherwise stores it and raises PropertyChanged with the property's name, so bound views refresh.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace WindowsBootGeniusShared.Models
{
    /// <summary>
    /// Represents a physical device in the computer
    /// </summary>
    public class DeviceInfo : INotifyPropertyChanged
    {
        private int _diskIndex;

        private String _deviceName;
        private String _rootDirectory;
        private String _deviceStrID;


        /// <summary>
        /// Kept as text and separate from the numeric DiskIndex above.
        /// </summary>
        private String _index;
        private long _totalSpace;
        private BootableDevice _deviceType;
        private Boolean _writable;
        private int _errorCode;
        private bool _isChecked;
        /// <summary>
        /// 枚举硬盘的索引值
        /// </summary>
        public int DiskIndex
        {
            get { return _diskIndex; }
            set
            {
                // static Equals boxes both ints and compares their values, giving the same result
                // as ==.
                if (Equals(_diskIndex, value))
                    return;
                _diskIndex = value;
                // The literal overrides CallerMemberName and must match the property name exactly,
                // including case such as "deviceName", or bindings will not update.
                NotifyChanged("DiskIndex");
            }
        }
        public String deviceName
        {
            get { return _deviceName; }
            set
            {
                // String comparison is by content, and two nulls count as equal, so assigning null
                // over null raises nothing.
                if (Equals(_deviceName, value))
                    return;
                _deviceName = value;
                NotifyChanged("deviceName");
            }
        }

        /// <summary>
        /// 盘符
        /// </summary>
        public String rootDirectory
        {
            get { return _rootDirectory; }
            set
            {
                if (Equals(this._rootDirectory, value))
                    return;
                _rootDirectory = value;
                NotifyChanged("rootDirectory");
            }
        }

        public string DeviceStrID
        {
            get { return _deviceStrID; }
            set
            {
                if (Equals(this._deviceStrID, value))
                    return;
                _deviceStrID = value;
                NotifyChanged("DeviceStrID");
            }
        }

        public String index
        {
            get { return _index; }
            set
            {
                if (Equals(this._index, value))
                    return;
                _index = value;
                NotifyChanged("index");
            }
        }

        /// <summary>
        /// In Byte
        /// </summary>
        public long totalSpace
        {
            get { return _totalSpace; }
            set
            {
                if (Equals(this._totalSpace, value))
                    return;
                // long holds sizes above the int limit of about 2 GB.
                _totalSpace = value;
                NotifyChanged("totalSpace");
            }
        }

        public BootableDevice deviceType
        {
            get { return _deviceType; }
            set
            {
                // Enum values compare by their underlying number.
                if (_deviceType == value)
                    return;
                _deviceType = value;
                NotifyChanged("deviceType");
            }
        }

        /// <summary>
        /// 磁盘是否可写入
        /// </summary>
        public Boolean writable
        {
            get
            {
                return _writable;
            }
            set
            {
                if (_writable == value)
                    return;
                _writable = value;
                NotifyChanged("writable");
            }
        }

        public int errorCode
        {
            get { return this._errorCode; }
            set {
                if (_errorCode == value)
                    return;
                _errorCode = value;
                NotifyChanged("errorCode");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (_isChecked == value)
                    return;
                _isChecked = value;
                NotifyChanged("IsChecked");
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no argument, CallerMemberName fills in the calling property's name; with no
        /// subscribers, ?. turns the call into a no-op.
        /// </summary>
        protected void NotifyChanged([CallerMemberName] String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
