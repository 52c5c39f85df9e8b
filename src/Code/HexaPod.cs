/*
 * Models a six-strut hexapod as a WPF 3D visual. Six base pivots and six platform pivots are laid
 * out from the selected HexapodData, struts join each pair, and a top plate and a translate-only
 * manipulator follow one shared transform group made of a translation plus yaw, pitch and roll
 * rotations. Any change to AngleVector or ToolPosition runs VectorAngleChanged, whether the value
 * is set directly or driven by the one-second animations that UpdateOffset and UpdateOrientation
 * start. VectorAngleChanged tests the requested pose against the strut length window, bisects back
 * toward the last accepted pose when a strut is out of range, redraws, probes each axis for its
 * reachable limits and writes the text exposed by CurrentValues. Every test writes to the same
 * rotation and offset objects, so each search ends by putting the accepted pose back, and
 * UpdateGeometry must run before any test because the pivots and MinStrutLength come from it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.Animation;
using System.Timers;
using HelixToolkit.Wpf;
namespace HexGenHexapodSizer
{
    /// <summary>
    /// This models a 3D Hexapod using a combination of parallel structs and rotary joints
    /// </summary>
    internal class HexaPod : ModelVisual3D
    {
        #region hex_data_dependency_properties
        /// <summary>
        /// This is the height of the platform rotary pivot when the platform is 
        /// centered
        /// </summary>
        public static readonly DependencyProperty NominalCarriagePivotZHeightProperty = DependencyPropertyEx.Register<double, HexaPod>("NominalCarriagePivotZHeight", 179.6, (s, e) => s.UpdateGeometry());

        /// <summary>
        /// This is the orientation of the platform, in terms of roll,pitch and yaw
        /// </summary>
        public static readonly DependencyProperty AngleVectorProperty = DependencyPropertyEx.Register<Point3D, HexaPod>("AngleVector", new Point3D(0, 0, 0), (s, e) => s.VectorAngleChanged());

        /// <summary>
        /// This is the offset of the platform in the X,Y and Z direction
        /// </summary>
        public static readonly DependencyProperty ToolPositionProperty = DependencyPropertyEx.Register<Point3D, HexaPod>("ToolPosition", new Point3D(0, 0, 0), (s, e) => s.VectorAngleChanged());

        /// <summary>
        /// This is all the values for the current position, for display in a text block
        /// </summary>
        public static readonly DependencyProperty CurrentValuesProperty = DependencyPropertyEx.Register<String, HexaPod>("CurrentValues",@"");

        /// <summary>
        /// Replacing SelectedHex runs HexChanged, which hooks the new object's events and rebuilds
        /// geometry and pose from it.
        /// </summary>
        public static readonly DependencyProperty SelectedHexProperty = DependencyPropertyEx.Register<HexapodData, HexaPod>("SelectedHex", new HexapodData(), (s, e) => s.HexChanged());

        
        public static readonly DependencyProperty HexapodListProperty = DependencyPropertyEx.Register<List<String>, HexaPod>("HexapodList", new List<String>() { " " }, (s, e) => s.HexListChanged());
        /// <summary>
        /// The hexapod data that defines the geometry and the motion targets
        /// </summary>
        public HexapodData SelectedHex
        {
            get { return (HexapodData)this.GetValue(SelectedHexProperty); }
            set { this.SetValue(SelectedHexProperty, value); }
        }

        public List<String> HexapodList
        {
            get { return (List<String>)this.GetValue(HexapodListProperty); }
            set { this.SetValue(HexapodListProperty, value); }
        }

        /// <summary>
        /// The orientation of the platform,in terms of roll, pitch and yaw
        /// </summary>
        public Point3D AngleVector
        {
            get { return (Point3D)this.GetValue(AngleVectorProperty); }
            set
            {
                // Setting or animating this runs VectorAngleChanged; X is roll about the x axis, Y
                // pitch about y and Z yaw about z, all in degrees.
                this.SetValue(AngleVectorProperty, value);
            }
        }


        /// <summary>
        /// the position of the platform in the X,Y and Z directions
        /// </summary>
        public Point3D ToolPosition
        {
            get { return (Point3D)this.GetValue(ToolPositionProperty); }
            set
            {
                // Also runs VectorAngleChanged; the value is an offset from the nominal pose,
                // applied by _TranslatePlatformCoord before the rotations.
                this.SetValue(ToolPositionProperty, value);
            }
        }

        /// <summary>
        /// All of the current position and vector angles, in a string format. For the text block display
        /// </summary>
        public String CurrentValues
        {
            get { return (String)this.GetValue(CurrentValuesProperty); }
            set
            {
                // VectorAngleChanged replaces the whole text on each pose change.
                this.SetValue(CurrentValuesProperty, value);
            }
        }


        /// <summary>
        /// The height of the platform, when the platform offset is zero
        /// </summary>
        public double NominalCarriagePivotZHeight
        {
            get { return (double)this.GetValue(NominalCarriagePivotZHeightProperty); }
            // UpdateGeometry overwrites this with BasePivotHeight plus BaseToPlatformPivotOffset
            // each time it runs, so a value set from outside lasts only until the next geometry
            // update.
            set { this.SetValue(NominalCarriagePivotZHeightProperty, value); }
        }
        #endregion

        #region interfaces
        void CompositionTarget_Rendering(object sender, EventArgs e)
        {
        }
      
        private void HexListChanged()
        {

        }

        /// <summary>
        /// Runs on every AngleVector or ToolPosition change, including each animation frame. If
        /// every strut fits, the request becomes the accepted pose. Otherwise TryMoveVector3D has
        /// already moved the transforms to the farthest reachable pose on the straight path from
        /// the last accepted one, and the struts are drawn there. The accepted pose then places the
        /// plate and manipulator and fills the status text.
        /// </summary>
        private void VectorAngleChanged()
        {


            // FindMinMax fills these with absolute reachable offsets and angles, not distances
            // from the current pose.
            Vector3D Min = new Vector3D();
            Vector3D Max = new Vector3D();
            Vector3D MinRotary = new Vector3D();
            Vector3D MaxRotary = new Vector3D();
            String PosData;

            // Try four our point, if out of range, back off until within range
            if (TryMoveVector3D((Vector3D)AngleVector, (Vector3D)ToolPosition))
            {
                // Only a fully valid request is stored here; on failure TryMoveVector3D has
                // already written the clamped pose into these fields through FindMax.
                _CurrentToolPosition = (Vector3D)ToolPosition;
                _CurrentAngleVector = (Vector3D)AngleVector;
                // if valid move, make the struct connect the points of the transformed parts
                for (int i = 0; i < 6; i++)
                {
                    // _TempPoints already hold the transformed platform pivots from the range
                    // test, so the struts can use them directly.
                    _Struts[i].PlatformPoint = _TempPoints[i];
                }
            }
            else
            {
                // if out of range we will find the max position and draw the structs there
                for (int i = 0; i < 6; i++)
                {
                    // Recomputed from the transform group, which now carries the clamped pose;
                    // _TempPoints written before the first failing strut came from the rejected
                    // request.
                    _TempPoints[i] = _myTransform3DGroup.Transform(_PlatformPoints[i]);
                    _Struts[i].PlatformPoint = _TempPoints[i];
                }

            }

            // Both visuals hold this same Transform3DGroup instance, so any later change to its
            // rotations or offset moves them too; that is why FindMinMax restores the accepted
            // pose when it finishes.
            _TopPlate.Transform = _myTransform3DGroup;
            _TopManip.Transform = _myTransform3DGroup;

            // since we are transforming the platform only, not the base, transfor the manipulator so that it does not outrun
            // the moving platform. So move it to the platform too
            Point3D BaseToPlatform = _myTransform3DGroup.Transform(_TopManip.Position);
            // Runs after the drawn pose is set; its twelve searches move the shared transforms and
            // put the accepted pose back at the end.
            FindMinMax(ref Min, ref Max, ref MinRotary, ref MaxRotary);

            // BaseToPlatform is the manipulator's nominal tool point carried through the current
            // transform, i.e. the tool point in world coordinates. Numbers use invariant culture
            // and three decimals, so the text does not vary with the user's locale.
            PosData = "Tool Position In Work Frame: \n" + "X: " + BaseToPlatform.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nY: " + BaseToPlatform.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
                "\nZ: " + BaseToPlatform.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\n";
            PosData += "\nTool Offset From Nominal:\n";
            // A, B and C are the accepted roll, pitch and yaw, the X, Y and Z of
            // _CurrentAngleVector.
            PosData += "X: " + _CurrentToolPosition.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nY: " + _CurrentToolPosition.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
                "\nZ: " + _CurrentToolPosition.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nA: " + _CurrentAngleVector.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
                "\nB: " + _CurrentAngleVector.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nC: " + _CurrentAngleVector.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\n";
            PosData += "\nMin/Max Tool Frame Offset: \n";
            // Each limit comes from moving along one axis from the accepted pose with all other
            // coordinates held, so together they describe a cross through the current pose, not a
            // full workspace box.
            PosData += @"Max Linear : (" + Max.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "," + Max.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
                "," + Max.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + ")\n";
            PosData += @"Min Linear : (" + Min.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "," + Min.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
    "," + Min.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + ")\n";

            PosData += @"Max Rotary : (" + MaxRotary.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "," + MaxRotary.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
               "," + MaxRotary.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + ")\n";
            PosData += @"Min Rotary : (" + MinRotary.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "," + MinRotary.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
    "," + MinRotary.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + ")\n";
            CurrentValues = PosData;
        }
        
        /// <summary>
        /// move into position if in range
        /// </summary>
        /// <param name="Angles"></param>
        /// <param name="Positions"></param>
        /// <returns></returns>
        private bool TryMoveVector3D(Vector3D Angles, Vector3D Positions)
        {
            // Starts true and turns false at the first out-of-range strut; the rotations and
            // offset are set to the request first so the loop measures that pose.
            bool ValidPosition = true;
            _YawRotation3D.Angle = Angles.Z;
            _PitchRotation3D.Angle = Angles.Y;
            _RollRotation3D.Angle = Angles.X;

            _TranslatePlatformCoord.OffsetX = Positions.X;
            _TranslatePlatformCoord.OffsetY = Positions.Y;
            _TranslatePlatformCoord.OffsetZ = Positions.Z;
            Vector3D TempAngle = new Vector3D();
            Vector3D TempLinear = new Vector3D();
            // see if the lengths are in range... if not the platform at this point tries to perform
            // a move outside its range
            Vector3D len = new Vector3D();
            for (int i = 0; i < 6; i++)
            {
                _TempPoints[i] = _myTransform3DGroup.Transform(_PlatformPoints[i]);
               
                len = _TempPoints[i] - _BasePoints[i];
                // Strut length is the straight distance from base pivot to moved platform pivot.
                // It passes when inside [MinStrutLength, MinStrutLength + StrutTravel]; with a
                // minimum of 175 and a travel of 50, any length from 175 to 225 passes.
                _StrutLength[i] = len.Length;
                // If any struct is out of range, find the max position within the range and use that
                if (len.Length < MinStrutLength || len.Length > MinStrutLength + SelectedHex.StrutTravel)
                {
                    // I improved the managipulator so that it can specify range of motion. It accepts a desired target. 
                    // if out of range, it will calculate a possible max
                    TempAngle = Angles;
                    TempLinear = Positions;
                    // FindMax bisects from the accepted pose toward the request and leaves the
                    // farthest pose that passed CheckLength in _CurrentToolPosition and
                    // _CurrentAngleVector, treating the accepted pose as in range.
                    FindMax(ref TempLinear, ref TempAngle, ref _CurrentToolPosition, ref _CurrentAngleVector);

                    // CheckLength leaves the transforms on its last probe, which may have failed,
                    // so the clamped pose is written back before the remaining struts are
                    // measured.
                    _YawRotation3D.Angle = _CurrentAngleVector.Z;
                    _PitchRotation3D.Angle = _CurrentAngleVector.Y;
                    _RollRotation3D.Angle = _CurrentAngleVector.X;
                    _TranslatePlatformCoord.OffsetX = _CurrentToolPosition.X;
                    _TranslatePlatformCoord.OffsetY = _CurrentToolPosition.Y;
                    _TranslatePlatformCoord.OffsetZ = _CurrentToolPosition.Z;
                    ValidPosition = false;
                }
            }
            // False tells the caller to redraw from the transform group, which now holds the
            // clamped pose instead of the request.
            return ValidPosition;
            
        }


        /// <summary>
        /// Finds twelve limits. For each angle it asks FindMax to turn 180 degrees each way from
        /// the accepted pose, and for each offset to travel twice StrutTravel each way, with
        /// everything else held. Only one coordinate differs between start and target in each
        /// search, so the bisection runs along that axis alone. With StrutTravel 50 and an accepted
        /// X of 10, the X searches aim at 110 and -90 and report the last X whose struts all fit.
        /// </summary>
        private void FindMinMax(ref Vector3D MinLinear, ref Vector3D MaxLinear, ref Vector3D MinRotary, ref Vector3D MaxRotary)
        {
            Vector3D CurrentLinear = new Vector3D();
            Vector3D TargetLinear = new Vector3D();
            Vector3D CurrentAngle = new Vector3D();
            Vector3D WorkingAngle = new Vector3D();
             // Angles
            
            CurrentLinear = _CurrentToolPosition;
            // TargetLinear equals the start position, so the rotary searches have zero linear
            // error and keep the offset fixed.
            TargetLinear = CurrentLinear;
            WorkingAngle = _CurrentAngleVector;
            // Here CurrentAngle is the target handed to FindMax, and WorkingAngle is the start
            // that FindMax moves forward.
            CurrentAngle = _CurrentAngleVector;
            CurrentAngle.X += 180;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            // Only the X component is read, because the other two never left the accepted values.
            MaxRotary.X = WorkingAngle.X;


            // Every search restarts from the accepted pose, so a limit found on one axis does not
            // shift the start of the next.
            WorkingAngle = _CurrentAngleVector;
            CurrentAngle = WorkingAngle;
            CurrentAngle.X -= 180;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MinRotary.X = WorkingAngle.X;

            WorkingAngle = _CurrentAngleVector;
            CurrentAngle = WorkingAngle;
            CurrentAngle.Y += 180;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MaxRotary.Y = WorkingAngle.Y;

            WorkingAngle = _CurrentAngleVector;
            CurrentAngle = WorkingAngle;
            CurrentAngle.Y -= 180;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MinRotary.Y = WorkingAngle.Y;

            WorkingAngle = _CurrentAngleVector;
            CurrentAngle = WorkingAngle;
            CurrentAngle.Z += 180;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MaxRotary.Z = WorkingAngle.Z;


            WorkingAngle = _CurrentAngleVector;
            CurrentAngle = WorkingAngle;
            CurrentAngle.Z -= 180;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MinRotary.Z = WorkingAngle.Z;

            // The position probes hold orientation at the accepted angles by giving FindMax equal
            // target and start angles.
            WorkingAngle = _CurrentAngleVector;

            // Positions
            CurrentLinear = _CurrentToolPosition;
            CurrentAngle = WorkingAngle;
            TargetLinear = CurrentLinear;
            // The bisection only moves between start and target, so a reported limit can never
            // exceed twice StrutTravel from the accepted offset.
            TargetLinear.X += 2 * SelectedHex.StrutTravel;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            // Reads the absolute X reached, not the distance moved.
            MaxLinear.X = CurrentLinear.X;

            CurrentLinear = _CurrentToolPosition;
            TargetLinear = CurrentLinear;
            TargetLinear.X -= 2 * SelectedHex.StrutTravel;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MinLinear.X = CurrentLinear.X;

            CurrentLinear = _CurrentToolPosition;
            TargetLinear = CurrentLinear;
            TargetLinear.Y += 2 * SelectedHex.StrutTravel;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MaxLinear.Y = CurrentLinear.Y;

            CurrentLinear = _CurrentToolPosition;
            TargetLinear = CurrentLinear;
            TargetLinear.Y -= 2 * SelectedHex.StrutTravel;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MinLinear.Y = CurrentLinear.Y;

            CurrentLinear = _CurrentToolPosition;
            TargetLinear = CurrentLinear;
            TargetLinear.Z += 2 * SelectedHex.StrutTravel;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MaxLinear.Z = CurrentLinear.Z;

            CurrentLinear = _CurrentToolPosition;
            TargetLinear = CurrentLinear;
            TargetLinear.Z -= 2 * SelectedHex.StrutTravel;
            FindMax(ref TargetLinear, ref CurrentAngle, ref CurrentLinear, ref WorkingAngle);
            MinLinear.Z = CurrentLinear.Z;

            // The probes left the shared transforms on their last tested pose. Writing the
            // accepted pose back keeps the plate and manipulator, which share this group, where
            // VectorAngleChanged drew them.
            _RollRotation3D.Angle = _CurrentAngleVector.X;
            _PitchRotation3D.Angle = _CurrentAngleVector.Y;
            _YawRotation3D.Angle = _CurrentAngleVector.Z;
            _TranslatePlatformCoord.OffsetX = _CurrentToolPosition.X;
            _TranslatePlatformCoord.OffsetY = _CurrentToolPosition.Y;
            _TranslatePlatformCoord.OffsetZ = _CurrentToolPosition.Z;

        }
        /// <summary>
        /// Bisection between a start pose (CurrentLinear, CurrentAngle) and a target. Each midpoint
        /// is tested with CheckLength: a pass becomes the new start, a failure the new target. All
        /// four ref arguments change, so callers get the reached pose in the Current pair. With
        /// start X 0, target 8 and a limit of 5.2, the probes go 4 pass, 6 fail, 5 pass, 5.5 fail,
        /// 5.25 fail, 5.125 pass, and the search converges on 5.2.
        /// </summary>
        private bool FindMax(ref Vector3D TargetLinear, ref Vector3D TargetAngle, ref Vector3D CurrentLinear, ref Vector3D CurrentAngle)
        {
            // assume resonable
            bool Complete = true;
            Vector3D LinearError = new Vector3D();
            Vector3D AngleError = new Vector3D();

            Vector3D WorkingAngle = new Vector3D();
            Vector3D WorkingLinear = new Vector3D();

        
            LinearError = TargetLinear - CurrentLinear;
            AngleError = TargetAngle - CurrentAngle;
         
            // Position and angle gaps are measured separately as vector lengths, so the 0.001
            // tolerance applies in position units and in degrees.
            if (LinearError.Length > .001 )
            {
        
                Complete = false;
                // Position and angle are halved together, so the search follows a single straight
                // path through the combined pose space.
                WorkingLinear = CurrentLinear +(TargetLinear - CurrentLinear) / 2;
            }
            else
            {
                // A gap already within tolerance stays at the start value and is not snapped to
                // the target.
                WorkingLinear = CurrentLinear;
            }

            if (AngleError.Length > .001)
            {
              
                Complete = false;
                WorkingAngle = CurrentAngle + (TargetAngle - CurrentAngle) / 2;
            }
            else
            {
                WorkingAngle = CurrentAngle;
            }

            // Each level tests one midpoint and the recursive call finishes the search, so the
            // body runs once per level. Depth is about log2(gap / 0.001), e.g. 19 levels for a 360
            // degree gap.
            while (!Complete)
            {

                // CheckLength also sets the shared transforms to the midpoint, so they are left on
                // the last probe once the search ends.
                if (CheckLength(WorkingAngle, WorkingLinear))
                {

                    CurrentAngle = WorkingAngle;
                    CurrentLinear = WorkingLinear;

                }
                else
                {
                    // A failing midpoint becomes the new target, so later probes stay between the
                    // last pass and the nearest known failure.
                    TargetLinear = WorkingLinear;
                    TargetAngle = WorkingAngle;
                }

                Complete = FindMax(ref TargetLinear, ref TargetAngle, ref CurrentLinear, ref CurrentAngle);
            }
             // Reached only once both gaps are within tolerance, so the result is always true.
             return Complete;
        }


  
        /// <summary>
        /// Poses the shared transforms at the given angles in degrees and the given offset, then
        /// checks the six strut lengths against the same window as TryMoveVector3D and returns
        /// false at the first strut outside it. Transformed points go to _LengthPoints, so the
        /// _TempPoints used for drawing are untouched. _StrutLength is refreshed only up to the
        /// failing strut.
        /// </summary>
        private bool CheckLength(Vector3D TargetAngle, Vector3D TargetLinear)
        {

            _YawRotation3D.Angle = TargetAngle.Z;
            _PitchRotation3D.Angle = TargetAngle.Y;
            _RollRotation3D.Angle = TargetAngle.X;

            _TranslatePlatformCoord.OffsetX = TargetLinear.X;
            _TranslatePlatformCoord.OffsetY = TargetLinear.Y;
            _TranslatePlatformCoord.OffsetZ = TargetLinear.Z;

       
            // see if the lengths are in range... if not / the platform at this point tries to perform
            // a move outside its range

            Vector3D len = new Vector3D();
            for (int i = 0; i < 6; i++)
            {
                _LengthPoints[i] = _myTransform3DGroup.Transform(_PlatformPoints[i]);
                len = _LengthPoints[i] - _BasePoints[i];
                _StrutLength[i] = len.Length;
                if (len.Length < MinStrutLength  || len.Length > MinStrutLength+ SelectedHex.StrutTravel)
                {
                  return false;
                    
                }
            }
            
            // True only when all six lengths fit; in both cases the transforms stay at the tested
            // pose.
            return true;
        }

        /// <summary>
        /// Animates from the accepted pose rather than from AngleVector or ToolPosition, so a
        /// clamped move starts from the clamp. Every frame writes AngleVector or ToolPosition and
        /// runs VectorAngleChanged, so each frame is range-checked and clamped on its own.
        /// Orientation and offset are both animated toward the SelectedHex targets so that neither
        /// jumps.
        /// </summary>
        public void UpdateOffset( Object sender, EventArgs e)
        {

            //Angle Vector for animation
            myAngleAnimation.AutoReverse = false;
            myAngleAnimation.From = (Point3D)_CurrentAngleVector;
            myAngleAnimation.To = SelectedHex.AngleVector;
            myAngleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.0));

            // Translate
            myPositionAnimation.AutoReverse = false;
            myPositionAnimation.From = (Point3D)_CurrentToolPosition;
            myPositionAnimation.To = SelectedHex.ToolFramePosition;
            myPositionAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.0));

            // From is set explicitly, so a new request during a move restarts from the accepted
            // pose reached so far.
            BeginAnimation(HexaPod.AngleVectorProperty, myAngleAnimation);
            BeginAnimation(HexaPod.ToolPositionProperty, myPositionAnimation);
            
        }


        /// <summary>
        /// Starts the same pair of one-second animations as UpdateOffset, toward
        /// SelectedHex.AngleVector and ToolFramePosition.
        /// </summary>
        public void UpdateOrientation(Object sender, EventArgs e)
        {
            //Angle Vector for animation
            myAngleAnimation.AutoReverse = false;
            myAngleAnimation.From = (Point3D)_CurrentAngleVector;
            myAngleAnimation.To = SelectedHex.AngleVector;
            myAngleAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.0));

            // Translate
            myPositionAnimation.AutoReverse = false;
            myPositionAnimation.From = (Point3D)_CurrentToolPosition;
            myPositionAnimation.To = SelectedHex.ToolFramePosition;
            myPositionAnimation.Duration = new Duration(TimeSpan.FromSeconds(1.0));

            BeginAnimation(HexaPod.AngleVectorProperty, myAngleAnimation);
            BeginAnimation(HexaPod.ToolPositionProperty, myPositionAnimation);
        
        }
        /// <summary>
        /// take the actions required in response to a hex selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UpdateHex(Object sender, EventArgs e)
        {
            // Geometry comes first, because VectorAngleChanged measures struts against the pivots
            // and MinStrutLength that UpdateGeometry sets.
            UpdateGeometry();
            VectorAngleChanged();
        }

        private double GetPlatformPivotNominalHeight()
        {
            // The centered platform pivot height is the base pivot height plus the
            // base-to-platform offset; 30 plus 150 gives 180.
            return SelectedHex.BasePivotHeight + SelectedHex.BaseToPlatformPivotOffset;
        }
        #endregion
        #region member_vars
        /// <summary>
        /// Shortest allowed strut; the longest is this plus SelectedHex.StrutTravel. Set in
        /// UpdateGeometry.
        /// </summary>
        double MinStrutLength;
        StrutGroup[] _Struts = new StrutGroup[6];
        PipeVisual3D _TopPlate = new PipeVisual3D();
        PipeVisual3D _BasePlate = new PipeVisual3D();
        /// <summary>
        /// Platform pivots at the nominal pose; pose tests transform copies of these and never
        /// change the stored values.
        /// </summary>
        Point3D[] _PlatformPoints = new Point3D[6];
        Point3D[] _BasePoints = new Point3D[6];
        /// <summary>
        /// _TempPoints holds transformed pivots used for drawing and _LengthPoints holds
        /// CheckLength probes, so probing does not disturb the drawn struts.
        /// </summary>
        Point3D[] _TempPoints = new Point3D[6];
        Point3D[] _LengthPoints = new Point3D[6];
        double[] _StrutLength = new double[6];

        /// <summary>
        /// The last accepted pose, with roll, pitch and yaw in X, Y and Z and the offset from
        /// nominal. Every search starts here and treats it as in range.
        /// </summary>
        Vector3D _CurrentAngleVector = new Vector3D(0, 0, 0);
        Vector3D _CurrentToolPosition = new Vector3D(0, 0, 0);


        Point3DAnimation myAngleAnimation = new Point3DAnimation();
        Point3DAnimation myPositionAnimation = new Point3DAnimation();
        Point3DAnimation myBaseAnimation = new Point3DAnimation();

        RotateTransform3D _YawTransform3D = new RotateTransform3D();
        RotateTransform3D _PitchTransform3D = new RotateTransform3D();
        RotateTransform3D _RollTransform3D = new RotateTransform3D();

        /// <summary>
        /// Every pose test writes the Angle of these objects; the RotateTransform3D wrappers above
        /// hold them and carry the pivot centers.
        /// </summary>
        AxisAngleRotation3D _RollRotation3D = new AxisAngleRotation3D();
        AxisAngleRotation3D _PitchRotation3D = new AxisAngleRotation3D();
        AxisAngleRotation3D _YawRotation3D = new AxisAngleRotation3D();

        /// <summary>
        /// The single platform-pose transform, shared by the top plate, the manipulator and all
        /// pose tests.
        /// </summary>
        Transform3DGroup _myTransform3DGroup = new Transform3DGroup();
        Transform3DGroup _myTransformRotatedTool3DGroup = new Transform3DGroup();
        Transform3DGroup _TestTransform3DGroup = new Transform3DGroup();


        CombinedManipulator _TopManip = new CombinedManipulator();
        TranslateTransform3D _TranslatePlatformCoord   = new TranslateTransform3D();


#endregion
        #region constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public HexaPod()
        {
            // Order matters here. The struts must exist before UpdateGeometry writes their
            // dimensions, the transform group must be filled before VectorAngleChanged tests a
            // pose, and the handlers go on the default SelectedHex so its events reach this
            // visual.
            myAngleAnimation.From = new Point3D(0, 0, 0);
            myAngleAnimation.To = new Point3D(0, 0, 0);
            // respond to hex selection activity
            SelectedHex.HexConfigChanged += new EventHandler(UpdateHex);
            // respond to hex motion activity
            SelectedHex.HexOrientationChanged += new EventHandler(UpdateOrientation);
            SelectedHex.HexOffsetChanged += new EventHandler(UpdateOffset);


            // Location values for the Rotary transforms
            _YawRotation3D.Axis = new Vector3D(0, 0, 1);
            // Yaw turns about z, pitch about y and roll about x, matching the Z, Y and X of
            // AngleVector.
            _PitchRotation3D.Axis = new Vector3D(0, 1, 0);
            _RollRotation3D.Axis = new Vector3D(1, 0, 0);

            
            _YawTransform3D.Rotation = _YawRotation3D;
            _RollTransform3D.Rotation = _RollRotation3D;
            _PitchTransform3D.Rotation = _PitchRotation3D;


            // initialize the end effectors
            for (int i = 0; i < 6; i++)
            {
                _Struts[i] = new StrutGroup();
            }

            // set the hexapod dimentions
            UpdateGeometry();
            // add the struts to the 3d device
            for (int i = 0; i < 6; i++)
            {
                this.Children.Add(_Struts[i]);
               
            }

            // build the platform transformation group

            _myTransform3DGroup.Children.Add(_TranslatePlatformCoord);
            // Transform3DGroup applies children in the order they were added: translation first,
            // then yaw, pitch and roll about the fixed centers set in UpdateGeometry.
            _myTransform3DGroup.Children.Add(_YawTransform3D);
            _myTransform3DGroup.Children.Add(_PitchTransform3D);
            _myTransform3DGroup.Children.Add(_RollTransform3D);
            // add the geometry to the model
            this.Children.Add(_TopPlate);
            this.Children.Add(_BasePlate);

            // just to test
            CurrentValues = "X: " + _CurrentToolPosition.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nY: " + _CurrentToolPosition.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nZ: " + _CurrentToolPosition.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
                "\nRoll: " + _CurrentAngleVector.X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nPitch: " + _CurrentAngleVector.Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) +
                "\nYaw: " + _CurrentAngleVector.Z.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nP1X: " + _PlatformPoints[0].X.ToString("f3", System.Globalization.CultureInfo.InvariantCulture) + "\nP1Y: " + _PlatformPoints[0].Y.ToString("f3", System.Globalization.CultureInfo.InvariantCulture);

            this.Children.Add(_TopManip);
            // Sets the first pose and replaces the short text above with the full status text.
            VectorAngleChanged();

        }
        /// <summary>
        /// Respond to a new hexapod selection
        /// </summary>
        private void HexChanged()
        {

            // respond to hex selection activity
            SelectedHex.HexConfigChanged += new EventHandler(UpdateHex);
            // respond to hex motion activity
            SelectedHex.HexOrientationChanged += new EventHandler(UpdateOrientation);
            // The new SelectedHex's config, orientation and offset events are hooked before
            // rebuilding from its dimensions and re-testing the current pose against them.
            SelectedHex.HexOffsetChanged += new EventHandler(UpdateOffset);
          
            // set our geometry
            UpdateGeometry();
            // get the first vector set up
            VectorAngleChanged();

        }

        #endregion
        #region geometry

        /// <summary>
        /// Rebuilds every dimension-dependent value from SelectedHex: the rotation centers, the
        /// twelve pivots, MinStrutLength, strut sizes, both plates and the manipulator. It leaves
        /// the pose alone, so callers run VectorAngleChanged afterwards to re-test it.
        /// </summary>
        public void UpdateGeometry()
        {

            // set the nominal Z height of platform rotary pivot
            NominalCarriagePivotZHeight = GetPlatformPivotNominalHeight();
            // determine the pivot location of the platform and set it up on the transform
            _YawTransform3D.CenterX = SelectedHex.CarriageToToolOffset.X;
            _YawTransform3D.CenterY = SelectedHex.CarriageToToolOffset.Y;
            // All three rotations share one center, the nominal tool point: the carriage-to-tool
            // offset measured from the mounting surface, which sits PlatformPivotToMountingSurface
            // above the nominal pivot height.
            _YawTransform3D.CenterZ = SelectedHex.CarriageToToolOffset.Z + NominalCarriagePivotZHeight + SelectedHex.PlatformPivotToMountingSurface;

            _RollTransform3D.CenterX = SelectedHex.CarriageToToolOffset.X;
            _RollTransform3D.CenterY = SelectedHex.CarriageToToolOffset.Y;
            _RollTransform3D.CenterZ = SelectedHex.CarriageToToolOffset.Z + NominalCarriagePivotZHeight + SelectedHex.PlatformPivotToMountingSurface;

            _PitchTransform3D.CenterX = SelectedHex.CarriageToToolOffset.X;
            _PitchTransform3D.CenterY = SelectedHex.CarriageToToolOffset.Y;
            _PitchTransform3D.CenterZ = SelectedHex.CarriageToToolOffset.Z + NominalCarriagePivotZHeight + SelectedHex.PlatformPivotToMountingSurface;

            // create base  points that define possition of rotary base points relative to origin
            _BasePoints[0] = new Point3D(SelectedHex.BasePivotRadius * Math.Cos((90 - SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.BasePivotRadius * Math.Sin((90 - SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180), SelectedHex.BasePivotHeight);
            // Base pivots come in pairs centered on 90, 210 and 330 degrees, each pair split by
            // BasePivotAngleSeparation; a separation of 20 puts pivots 0 and 1 at 80 and 100
            // degrees on the BasePivotRadius circle.
            _BasePoints[1] = new Point3D(SelectedHex.BasePivotRadius * Math.Cos((90 + SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.BasePivotRadius * Math.Sin((90 + SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180), SelectedHex.BasePivotHeight);
            _BasePoints[2] = new Point3D(SelectedHex.BasePivotRadius * Math.Cos((210 - SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180),
                 SelectedHex.BasePivotRadius * Math.Sin((210 - SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180), SelectedHex.BasePivotHeight);
            _BasePoints[3] = new Point3D(SelectedHex.BasePivotRadius * Math.Cos((210 + SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.BasePivotRadius * Math.Sin((210 + SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180), SelectedHex.BasePivotHeight);
            _BasePoints[4] = new Point3D(SelectedHex.BasePivotRadius * Math.Cos((330 - SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.BasePivotRadius * Math.Sin((330 - SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180), SelectedHex.BasePivotHeight);
            _BasePoints[5] = new Point3D(SelectedHex.BasePivotRadius * Math.Cos((330 + SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.BasePivotRadius * Math.Sin((330 + SelectedHex.BasePivotAngleSeparation / 2) * Math.PI / 180) , SelectedHex.BasePivotHeight);


            // create platform points that define possition of rotary platform points relative to origin, z=0 because transformed

            _PlatformPoints[0] = new Point3D(SelectedHex.PlatformPivotRadius * Math.Cos((30 + SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180),
                 SelectedHex.PlatformPivotRadius * Math.Sin((30 + SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180), NominalCarriagePivotZHeight);
            // Platform pairs are centered on 30, 150 and 270 degrees, halfway between the base
            // pairs, and sit at the nominal pivot height so the identity transform gives the
            // centered pose. Base pivot i joins platform pivot i, which lies in the neighboring
            // pair.
            _PlatformPoints[1] = new Point3D(SelectedHex.PlatformPivotRadius * Math.Cos((150 - SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.PlatformPivotRadius * Math.Sin((150 - SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180), NominalCarriagePivotZHeight);
            _PlatformPoints[2] = new Point3D(SelectedHex.PlatformPivotRadius * Math.Cos((150 + SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180),
                 SelectedHex.PlatformPivotRadius * Math.Sin((150 + SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180), NominalCarriagePivotZHeight);
            _PlatformPoints[3] = new Point3D(SelectedHex.PlatformPivotRadius * Math.Cos((270 - SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.PlatformPivotRadius * Math.Sin((270 - SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180), NominalCarriagePivotZHeight);
            _PlatformPoints[4] = new Point3D(SelectedHex.PlatformPivotRadius * Math.Cos((270 + SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.PlatformPivotRadius * Math.Sin((270 + SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180), NominalCarriagePivotZHeight);
            _PlatformPoints[5] = new Point3D(SelectedHex.PlatformPivotRadius * Math.Cos((30 - SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180),
                SelectedHex.PlatformPivotRadius * Math.Sin((30 - SelectedHex.PlatformPivotAngleSeparation / 2) * Math.PI / 180) , NominalCarriagePivotZHeight);

           

           

            // calculate the minimum strut length for this platform
            Vector3D len = Point3D.Subtract(_BasePoints[0], _PlatformPoints[0]);

            // With this pairing every strut spans the same angular gap, 60 degrees minus half of
            // each separation, between the same two heights, so strut 0 gives the nominal length
            // for all six. Subtracting half the travel centers the nominal pose in the window: a
            // nominal length of 200 with travel 50 gives a window of 175 to 225.
            MinStrutLength = len.Length - SelectedHex.StrutTravel/2;

            // Straightup general settings for geometry
            for (int i = 0; i < 6; i++)
            {
                _TempPoints[i] = new Point3D();
                _Struts[i].MinLength = MinStrutLength;
                _Struts[i].SphereDiameter = SelectedHex.GetSphereDiameter();
                _Struts[i].StrutDiameter = SelectedHex.StrutDiameter;
                _Struts[i].StrutTravel = SelectedHex.StrutTravel;
            }

            // adjust the strut assemblies to reflect the new dimensions
            for (int i = 0; i < 6; i++)
            {
                _Struts[i].BasePoint = _BasePoints[i];
                // Struts start at the nominal pose; VectorAngleChanged moves their platform ends
                // afterwards.
                _Struts[i].PlatformPoint = _PlatformPoints[i];
            }

            // Top end effector
            _TopPlate.Diameter = SelectedHex.PlatformPivotRadius * 2 + 2 * SelectedHex.GetSphereDiameter();
            // The ring runs from one sphere diameter inside the pivot circle to one outside it;
            // radius 100 and sphere 10 give 220 outer and 180 inner diameter.
            _TopPlate.InnerDiameter = _TopPlate.Diameter - 4 * SelectedHex.GetSphereDiameter();
            _TopPlate.ThetaDiv = 100;
            // Note: for some reason the cylinder lies prone in the x-y plane
            _TopPlate.Point1 = new Point3D(0, 0, NominalCarriagePivotZHeight);
            // The plate spans from the nominal pivot height up to the mounting surface.
            _TopPlate.Point2 = new Point3D(0, 0, SelectedHex.PlatformPivotToMountingSurface + NominalCarriagePivotZHeight);
            _TopPlate.Material = MaterialHelper.CreateMaterial(Brushes.DimGray, 100, 10, true);

            // base end effector
            _BasePlate.Diameter = SelectedHex.BasePivotRadius * 2 + 2 * SelectedHex.GetSphereDiameter();
            _BasePlate.InnerDiameter = _BasePlate.Diameter - 4 * SelectedHex.GetSphereDiameter();
            _BasePlate.ThetaDiv = 100;
            _BasePlate.Point1 = new Point3D(0, 0, 0);
            // The base plate rises from z = 0 to the base pivot height.
            _BasePlate.Point2 = new Point3D(0, 0, SelectedHex.BasePivotHeight);
            _BasePlate.Material = MaterialHelper.CreateMaterial(Brushes.DimGray, 100, 10, true);


            // create top manipulator, translation only
            _TopManip.CanRotateX = false;
            _TopManip.CanRotateY = false;
            _TopManip.CanRotateZ = false;
            _TopManip.Diameter = 50;
            // Placed at the nominal tool point, the same point the rotations pivot about;
            // VectorAngleChanged moves it with the platform transform.
            _TopManip.Position = new Point3D(SelectedHex.CarriageToToolOffset.X, SelectedHex.CarriageToToolOffset.Y, SelectedHex.CarriageToToolOffset.Z + NominalCarriagePivotZHeight + SelectedHex.PlatformPivotToMountingSurface);
            _TopManip.Pivot = _TopManip.Position;
            _TopManip.CanTranslateX = true;
            _TopManip.CanTranslateY = true;
            _TopManip.CanTranslateZ = true;

            string[] axis = new[] { "X", "Y", "Z" };
            foreach (var axisName in axis)
            {
                // Resizes the handles by reading private CombinedManipulator fields by name
                // through reflection; GetField returns null when a name is absent, and GetValue on
                // that null throws.
                var rotateManipulator = (RotateManipulator)_TopManip.GetType().GetField(string.Format("rotate{0}Manipulator", axisName), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_TopManip);
                var translateManipulator = (TranslateManipulator)_TopManip.GetType().GetField(string.Format("translate{0}Manipulator", axisName), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(_TopManip);
                rotateManipulator.InnerDiameter = 45;
                rotateManipulator.Length = 5;
                translateManipulator.Diameter = 5;
                translateManipulator.Length = 40;
             
            }
        }

  

        #endregion
    }
}
