/*
 * Renders one hexapod strut in WPF 3D: a sphere at each pivot, a cone leaving each pivot, a
 * thinner fixed pipe on the base side and a wider moving pipe on the platform side. Every
 * dependency property except StrutTravel calls AppearanceChanged on change. That method rebuilds
 * all four meshes from BasePoint and PlatformPoint and turns both pipes red when the pivot
 * distance leaves the range MinLength to MinLength + StrutTravel. Changing StrutTravel calls
 * UpdateLength instead, which pulls PlatformPoint in to MinLength along the current direction. The
 * constructor builds the model group once; later updates only replace geometry and materials.
 */
using System;
using System.Windows;
using System.Windows.Media.Media3D;
using HelixToolkit.Wpf;
using System.Windows.Media;


namespace HexGenHexapodSizer
{
    class StrutGroup : UIElement3D
    {
        /// <summary>
        /// These four models are created once and added to Visual3DModel by the constructor;
        /// AppearanceChanged only swaps their Geometry and Material.
        /// </summary>
        private readonly GeometryModel3D _Spheres = new GeometryModel3D();
        private readonly GeometryModel3D _Cones = new GeometryModel3D();
        private readonly GeometryModel3D _MovingStrut = new GeometryModel3D();
        private readonly GeometryModel3D _FixedStrut = new GeometryModel3D();


        public double StrutDiameter
        {
            get { return (double)GetValue(StrutDiameterProperty); }
            set { SetValue(StrutDiameterProperty, value); }
        }

        public double SphereDiameter
        {
            get { return (double)GetValue(SphereDiameterProperty); }
            set { SetValue(SphereDiameterProperty, value); }
        }
        

        public double MinLength
        {
            get { return (double)GetValue(MinLengthProperty); }
            set { SetValue(MinLengthProperty, value); }
        }

        public Point3D BasePoint
        {
            get { return (Point3D)GetValue(BasePointProperty); }
            set { SetValue(BasePointProperty, value); }
        }

        public Point3D PlatformPoint
        {
            get { return (Point3D)GetValue(PlatformPointProperty); }
            set { SetValue(PlatformPointProperty, value); }
        }

        public Material SphereMaterial
        {
            get { return (Material)GetValue(SphereMaterialProperty); }
            set { SetValue(SphereMaterialProperty, value); }
        }

        public Material MovingStrutMaterial
        {
            get { return (Material)GetValue(MovingStrutMaterialProperty); }
            set { SetValue(MovingStrutMaterialProperty, value); }
        }

        public Material FixedStrutMaterial
        {
            get { return (Material)GetValue(FixedStrutMaterialProperty); }
            set { SetValue(FixedStrutMaterialProperty, value); }
        }
        
        public double StrutTravel
        {
            get { return (double)GetValue(StrutTravelProperty); }
            set { SetValue(StrutTravelProperty, value); }
        }

        /// <summary>
        /// Moves the platform pivot so the strut has exactly MinLength along its current direction.
        /// With BasePoint (0,0,0), PlatformPoint (200,0,0) and MinLength 20, the new PlatformPoint
        /// is (20,0,0).
        /// </summary>
        private void UpdateLength()
        {
            //find new platform point based on min length, and the angle that the line makes
            Vector3D Distance = PlatformPoint - BasePoint;
            // This needs BasePoint and PlatformPoint to differ; a zero vector has no direction to
            // normalize.
            Distance.Normalize();
            Distance = Distance * MinLength;
            Point3D newPlatformPoint = new Point3D();
            newPlatformPoint.X = BasePoint.X+ Distance.X;
            newPlatformPoint.Y = BasePoint.Y + Distance.Y;
            newPlatformPoint.Z = BasePoint.Z + Distance.Z;
            // Assigning PlatformPoint already fires its change callback and rebuilds the meshes,
            // so the explicit call below rebuilds them a second time.
            PlatformPoint = newPlatformPoint;
            AppearanceChanged();
        }

        /// <summary>
        /// Each registration supplies a default value and a change callback. StrutDiameter defaults
        /// to 50, SphereDiameter to 50, MinLength to 20, and PlatformPoint to (200,0,0).
        /// </summary>
        public static readonly DependencyProperty StrutDiameterProperty =
            DependencyPropertyEx.Register<double, StrutGroup>(
                "StrutDiameter", 50,
                (s, e) => s.AppearanceChanged());

        public static readonly DependencyProperty SphereDiameterProperty =
            DependencyPropertyEx.Register<double, StrutGroup>(
                "SphereDiameter", 50,
                (s, e) => s.AppearanceChanged());


        public static readonly DependencyProperty MinLengthProperty =
            DependencyPropertyEx.Register<double, StrutGroup>(
                "MinLength", 20,
                (s, e) => s.AppearanceChanged());

        public static readonly DependencyProperty BasePointProperty =
            DependencyPropertyEx.Register<Point3D, StrutGroup>(
                "BasePoint", new Point3D(0, 0, 0),
                (s, e) => s.AppearanceChanged());

        public static readonly DependencyProperty PlatformPointProperty =
            DependencyPropertyEx.Register<Point3D, StrutGroup>(
                "PlatformPoint", new Point3D(200, 0, 0),
                (s, e) => s.AppearanceChanged());

        public static readonly DependencyProperty SphereMaterialProperty =
            DependencyPropertyEx.Register<Material, StrutGroup>(
                "SphereMaterial", MaterialHelper.CreateMaterial(Brushes.Silver, 100, 10, true),
                (s, e) => s.AppearanceChanged());

        public static readonly DependencyProperty MovingStrutMaterialProperty =
            DependencyPropertyEx.Register<Material, StrutGroup>(
                "MovingStrutMaterial", MaterialHelper.CreateMaterial(Brushes.Gray, 100, 10, true),
                (s, e) => s.AppearanceChanged());

        public static readonly DependencyProperty FixedStrutMaterialProperty =
            DependencyPropertyEx.Register<Material, StrutGroup>(
                "FixedStrutMaterial", MaterialHelper.CreateMaterial(Brushes.DarkGray, 100, 10, true),
                (s, e) => s.AppearanceChanged());

        /// <summary>
        /// The only property whose callback is UpdateLength rather than AppearanceChanged. Its
        /// default of 0 makes MinLength both the lower and the upper limit.
        /// </summary>
        public static readonly DependencyProperty StrutTravelProperty =
            DependencyPropertyEx.Register<double, StrutGroup>(
                "StrutTravel", 0,
                (s, e) => s.UpdateLength());



        public StrutGroup()
        {
            // The materials must be assigned before AppearanceChanged runs, because it detects the
            // red state by comparing _FixedStrut.Material with FixedStrutMaterial by reference.
            _Spheres.Material = SphereMaterial;
            _Cones.Material = SphereMaterial;
            _MovingStrut.Material = MovingStrutMaterial;
            _FixedStrut.Material = FixedStrutMaterial;
            AppearanceChanged();
            var group = new Model3DGroup();
            group.Children.Add(_Spheres);
            group.Children.Add(_Cones);
            group.Children.Add(_MovingStrut);
            group.Children.Add(_FixedStrut);
            Visual3DModel = group;
        }

        private void AppearanceChanged()
        {
            // Fresh builders are used on every call, without normals or texture coordinates, so
            // each rebuild replaces the old meshes entirely.
            var meshBuilderSphere = new MeshBuilder(false, false);
            var meshBuilderCones = new MeshBuilder(false, false);
            var meshBuilderFixedStrut = new MeshBuilder(false, false);
            var meshBuilderMovingStrut = new MeshBuilder(false, false);

            //if strut is out of bounds, make it red
            Vector3D lengthBetweenPoints = PlatformPoint - BasePoint;
            //if length is greater than tolerance, or less than tol

            if (lengthBetweenPoints.Length + 0.002 > StrutTravel + MinLength || lengthBetweenPoints.Length - 0.002 < MinLength)
            {
                // Reached when the distance is within 0.002 of either limit or beyond it. With
                // MinLength 20 and StrutTravel 50, a length of 70 gives 70.002 > 70 and a length
                // of 20 gives 19.998 < 20, so both endpoints count as out of range, while 40 is
                // inside. The reference check creates red materials only on entering this state.
                if (_FixedStrut.Material == FixedStrutMaterial)
                {

                    _FixedStrut.Material = MaterialHelper.CreateMaterial(Brushes.Red, 100, 20, true);
                    _MovingStrut.Material = MaterialHelper.CreateMaterial(Brushes.Red, 100, 10, true);
                }
            }
            else
            {
                // Back in range, so the configured materials are restored. Because the test
                // compares references, assigning a new FixedStrutMaterial while in range also
                // lands here and applies both configured materials.
                if (_FixedStrut.Material != FixedStrutMaterial)
                {
                    _FixedStrut.Material = FixedStrutMaterial;
                    _MovingStrut.Material = MovingStrutMaterial;
                }
            }

            
            //make unitized vector of distance between points, any length magnitude
            lengthBetweenPoints.Normalize();

            Point3D adjustedPlatformPoint = new Point3D();
            Point3D reducedPointBase = new Point3D();
            Point3D reducedPointPlatform = new Point3D();
            Point3D adjustedBasePoint = new Point3D();
            //adjust the platform and base points, so that cones and pipe fit together nicely
            adjustedPlatformPoint = PlatformPoint - 0.5 * (lengthBetweenPoints * StrutDiameter);
            reducedPointBase = BasePoint + 0.5 * (lengthBetweenPoints * StrutDiameter);

            //adjust the platform and base points, so that cones and pipes fit together nicely
            reducedPointPlatform = PlatformPoint - (lengthBetweenPoints * (SphereDiameter + 0.7 * MinLength));
            // Example with BasePoint (0,0,0), PlatformPoint (100,0,0), StrutDiameter 50,
            // SphereDiameter 15 and MinLength 20. The direction is (1,0,0), so
            // adjustedPlatformPoint has x=75 and reducedPointBase has x=25. reducedPointPlatform
            // has x=100−(15+14)=71, and adjustedBasePoint has x=5.
            adjustedBasePoint = BasePoint + lengthBetweenPoints * (-SphereDiameter + MinLength);

            //add spheres at pivot points of strut
            meshBuilderSphere.AddSphere(BasePoint, SphereDiameter / 2, 30, 30);
            meshBuilderSphere.AddSphere(PlatformPoint, SphereDiameter / 2, 30, 30);
            // Each cone has its uncapped base at the offset point and its apex at the pivot. The
            // base-side cone has radius 0.45·StrutDiameter and the platform-side cone
            // 0.5·StrutDiameter.
            meshBuilderCones.AddCone(reducedPointBase, BasePoint,0.90 * StrutDiameter / 2,false,30);
            meshBuilderCones.AddCone(adjustedPlatformPoint, PlatformPoint, 1.00 * StrutDiameter / 2, false, 30);
            // Both pipes are solid (inner diameter 0). The fixed pipe uses 0.9·StrutDiameter, so
            // the full-diameter moving pipe looks wider.
            meshBuilderFixedStrut.AddPipe(reducedPointBase, adjustedBasePoint, 0, 0.90 * StrutDiameter, 30);
            meshBuilderMovingStrut.AddPipe(reducedPointPlatform, adjustedPlatformPoint, 0, 1.00 * StrutDiameter, 30);
            // ToMesh(true) returns frozen meshes, which is why the next change builds new meshes
            // rather than editing these.
            _Spheres.Geometry = meshBuilderSphere.ToMesh(true);
            _Cones.Geometry = meshBuilderCones.ToMesh(true);
            _FixedStrut.Geometry = meshBuilderFixedStrut.ToMesh(true);
            _MovingStrut.Geometry = meshBuilderMovingStrut.ToMesh(true);
        }
    }
}
