/*
 * Holds one hexapod's geometric parameters and its current pose, and raises events when they
 * change. These parameters are strut size and travel, the pivot layout on the base and platform,
 * and the tool offset. Most configuration properties accept a write only while the instance is
 * editable and the value differs, then raise HexConfigChanged. CarriageToToolOffset skips the
 * editable check. The pose properties AngleVector and ToolFramePosition raise
 * HexOrientationChanged instead. Name, sphere diameter and the read-only flag use plain get/set
 * methods that raise no event. Copy makes an editable duplicate by cloning every field.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using SharpConfig;
using HelixToolkit.Wpf;

using System.ComponentModel;

namespace HexGenHexapodSizer
{
    public class HexapodData
    {
        private string _HexapodName;
        private double _StrutDiameter;
        private double _StrutTravel;
        private double _BaseToPlatformPivotOffset;
        private double _BasePivotRadius;
        private double _BasePivotAngleSeparation;
        private double _BasePivotHeight;
        private double _PlatformPivotRadius;
        private double _PlatformPivotAngleSeparation;
        private double _PlatformPivotToMountingSurface;
        private Vector3D _CarriageToToolOffset;
        private Point3D _AngleVector;
        private Point3D _ToolFramePosition;
        /// <summary>
        /// The initializer makes this true, but the parameterless constructor ends by setting it to
        /// false, so a newly constructed instance is editable.
        /// </summary>
        private bool _ReadOnly = true;
        /// <summary>
        /// Read and written only through GetSphereDiameter/SetSphereDiameter, so changing it raises
        /// no event and HexConfigChanged listeners are not told.
        /// </summary>
        private double _SphereDiameter = 15;

        /// <summary>
        /// When set to true, the guarded configuration setters silently drop writes, with no
        /// exception and no event.
        /// </summary>
        public void SetReadOnly(Boolean value)
        {
            this._ReadOnly = value;
        }

        public Boolean GetReadOnly()
        {
            return _ReadOnly;
        }

        //constructor with initial parameters
        public HexapodData()
        {
            // Starting values for a new design. AngleVector and ToolFramePosition are not set
            // here, so they keep the default (0,0,0) of their struct types.
            _BasePivotHeight = 26;
            _BaseToPlatformPivotOffset = 280;
            _BasePivotRadius = 210;
            _BasePivotAngleSeparation = 21;
            _PlatformPivotAngleSeparation = 21;
            _PlatformPivotRadius = 140;
            _StrutTravel = 50;
            _StrutDiameter = 50;
            _SphereDiameter = 15;
            _HexapodName = "HEX500-350HL";
            _PlatformPivotToMountingSurface = 30;
            _CarriageToToolOffset = new Vector3D(0, 0, 0);
            _ReadOnly = false;

        }

        public String GetHexapodName()
        {
            return _HexapodName;
        }

        public void SetHexapodName(String name)
        {
            _HexapodName = name;
        }

        [AttributeProvider("DynamicPropProvider")]
        [Category("Hexapod Config|Configuration")]
        public double StrutDiameter
        {
            get { return _StrutDiameter; }
            set
            {
                // A write takes effect only when editable and different from the stored value.
                // Assigning 50 over 50 raises no HexConfigChanged, and a write on a read-only
                // instance leaves the old value in place.
                if ((this._ReadOnly == false) && (_StrutDiameter != value))
                {
                    _StrutDiameter = value;
                    OnHexConfigChanged(EventArgs.Empty);
                }
            }
        }

        public HexapodData Copy()
        {
            // MemberwiseClone copies every field, including the Point3D/Vector3D structs and the
            // event delegate fields. The clone therefore starts with the same event subscribers as
            // the original.
            HexapodData clone = (HexapodData)this.MemberwiseClone();
            // The clone is made editable even when the source instance is read-only.
            clone.SetReadOnly(false);
            return clone;
        }

        public double GetSphereDiameter()
        {
            return _SphereDiameter;
        }

        public void SetSphereDiameter(double value)
        {
            _SphereDiameter = value;
        }

        [Category("Hexapod Config|Configuration")]
        public Double StrutTravel
        {
            get { return _StrutTravel; }
            set
            {
                if ((this._ReadOnly == false) && (_StrutTravel != value))
                {
                    _StrutTravel = value;
                    OnHexConfigChanged(EventArgs.Empty);
                }
            }
        }

        [Category("Hexapod Config|Configuration")]
        public Double BaseToPlatformPivotOffset
        {
            get { return _BaseToPlatformPivotOffset; }
            set
            {
                if ((this._ReadOnly == false) && (_BaseToPlatformPivotOffset != value))
                {
                    _BaseToPlatformPivotOffset = value;
                    OnHexConfigChanged(EventArgs.Empty);
                
                }
            }
        }

        [Category("Hexapod Config|Base Plate Configuration")]
        public Double BasePivotRadius
        {
            get { return _BasePivotRadius; }
            set
            {
                if ((this._ReadOnly == false) && (_BasePivotRadius != value))
                {
                    _BasePivotRadius = value;
                    OnHexConfigChanged(EventArgs.Empty);
                
                }
            }
        }

        [Category("Hexapod Config|Base Plate Configuration")]
        public Double BasePivotAngleSeparation
        {
            get { return _BasePivotAngleSeparation; }
            set
            {
                // Compares against the property getter rather than the field; both return the same
                // stored value.
                if ((this._ReadOnly == false) && ( BasePivotAngleSeparation != value))
                {
                    _BasePivotAngleSeparation = value;
                    OnHexConfigChanged(EventArgs.Empty); 
                }                 
            }
        }

        [Category("Hexapod Config|Base Plate Configuration")]
        public Double BasePivotHeight
        {
            get { return _BasePivotHeight; }
            set
            {
                if ((this._ReadOnly == false) && (_BasePivotHeight != value))
                {
                    _BasePivotHeight = value;
                    OnHexConfigChanged(EventArgs.Empty);      
                }
            }
        }

        [Category("Hexapod Config|Platform Configuration")]
        public Double PlatformPivotRadius
        {
            get { return _PlatformPivotRadius; }
            set
            {
                if ((this._ReadOnly == false) && (_PlatformPivotRadius != value))
                {
                    _PlatformPivotRadius = value;
                    OnHexConfigChanged(EventArgs.Empty);     
                }
            }
        }

        [DisplayName("Platform strut separation angle")]
        [Category("Hexapod Config|Platform Configuration")]
        public Double PlatformPivotAngleSeparation
        {
            get { return _PlatformPivotAngleSeparation; }
            set
            {
                if ((this._ReadOnly == false) && (_PlatformPivotAngleSeparation != value ))
                {
                    _PlatformPivotAngleSeparation = value;
                    OnHexConfigChanged(EventArgs.Empty);   
                }
            }
        }

        [Category("Hexapod Config|Platform Configuration")]
        public Double PlatformPivotToMountingSurface
        {
            get { return _PlatformPivotToMountingSurface; }
            set
            {
                if ((this._ReadOnly == false) && (_PlatformPivotToMountingSurface != value))
                {
                    _PlatformPivotToMountingSurface = value;
                    OnHexConfigChanged(EventArgs.Empty);   
                }
            }
        }

        [Category("Hexapod Config|Tool Point")]
        public Vector3D CarriageToToolOffset
        {
            get { return _CarriageToToolOffset; }
            set
            {
                // This setter does not consult _ReadOnly, so the offset changes and the event
                // fires even on a read-only instance.
                if (_CarriageToToolOffset != value)
                {
                    _CarriageToToolOffset = value;
                    OnHexConfigChanged(EventArgs.Empty);   
                }
            }
        }

        [DisplayName("A,B,C")]
        [Category("Pose|Angle")]
        public Point3D AngleVector
        {
            get { return _AngleVector; }
            set 
            {
                // A pose change raises HexOrientationChanged, not HexConfigChanged, so listeners
                // can tell a moved pose from a changed design.
                if (_AngleVector != value)
                {
                    _AngleVector = value;
                    OnHexOrientationChanged(EventArgs.Empty);  
                }
                
            }
        }

        
        [DisplayName("X,Y,Z")]
        [Category("Pose|Offset From Nominal Position")]
        public Point3D ToolFramePosition
        {
            get { return _ToolFramePosition; }
            set 
            { 
                // There is no equality check here, so every assignment raises
                // HexOrientationChanged, even when the position is unchanged.
                _ToolFramePosition = value;
                OnHexOrientationChanged(EventArgs.Empty);
            }
        }

        public event EventHandler InternalParameterChange;

        protected virtual void OnInternalParameterChange(EventArgs e)
        {
            // Copying the delegate to a local before the null test keeps a handler removed between
            // the test and the call from causing a NullReferenceException.
            EventHandler handler = InternalParameterChange;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler HexConfigChanged;

        protected virtual void OnHexConfigChanged(EventArgs e)
        {
            EventHandler handler = HexConfigChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public event EventHandler HexOrientationChanged;

        protected virtual void OnHexOrientationChanged(EventArgs e)
        {
            EventHandler handler = HexOrientationChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        //event change for offset
        public event EventHandler HexOffsetChanged;

        protected virtual void OnHexOffsetChanged(EventArgs e)
        {
            EventHandler handler = HexOffsetChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }


    }
}
