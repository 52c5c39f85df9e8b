// Stands in for HelixToolkit.Wpf: the manipulators. Plain stand-ins: they show their arrows and rings,
// but have none of the mouse handling of the real ones.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// A shape at Position along Direction, built again when any of its properties changes.
    /// </summary>
    public abstract class Manipulator : ModelVisual3D
    {
        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<Point3D, Manipulator>("Position", new Point3D(0, 0, 0), (s, e) => s.UpdateModel());

        public static readonly DependencyProperty DirectionProperty =
            DependencyPropertyEx.Register<Vector3D, Manipulator>("Direction", new Vector3D(0, 0, 1), (s, e) => s.UpdateModel());

        public static readonly DependencyProperty MaterialProperty =
            DependencyPropertyEx.Register<Material, Manipulator>("Material", null, (s, e) => s.UpdateModel());

        public Point3D Position
        {
            get { return (Point3D)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public Vector3D Direction
        {
            get { return (Vector3D)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public Material Material
        {
            get { return (Material)GetValue(MaterialProperty); }
            set { SetValue(MaterialProperty, value); }
        }

        protected abstract void Tessellate(MeshBuilder builder, Vector3D direction);

        protected void UpdateModel()
        {
            MeshBuilder builder = new MeshBuilder(false, false);
            Vector3D direction = Direction;
            direction.Normalize();
            Tessellate(builder, direction);
            Content = new GeometryModel3D(builder.ToMesh(true), Material);
        }
    }

    /// <summary>
    /// An arrow of that Length and Diameter from Position along Direction.
    /// </summary>
    public class TranslateManipulator : Manipulator
    {
        public static readonly DependencyProperty DiameterProperty =
            DependencyPropertyEx.Register<double, TranslateManipulator>("Diameter", 0.2, (s, e) => s.UpdateModel());

        public static readonly DependencyProperty LengthProperty =
            DependencyPropertyEx.Register<double, TranslateManipulator>("Length", 2.0, (s, e) => s.UpdateModel());

        public double Diameter
        {
            get { return (double)GetValue(DiameterProperty); }
            set { SetValue(DiameterProperty, value); }
        }

        public double Length
        {
            get { return (double)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        protected override void Tessellate(MeshBuilder builder, Vector3D direction)
        {
            Point3D headBase = Position + direction * (Length - 2 * Diameter);
            builder.AddPipe(Position, headBase, 0, Diameter, 18);
            builder.AddCone(headBase, Position + direction * Length, Diameter, true, 18);
        }
    }

    /// <summary>
    /// A ring of that Length (thickness) between InnerDiameter and Diameter, around Direction at Position.
    /// </summary>
    public class RotateManipulator : Manipulator
    {
        public static readonly DependencyProperty DiameterProperty =
            DependencyPropertyEx.Register<double, RotateManipulator>("Diameter", 3.0, (s, e) => s.UpdateModel());

        public static readonly DependencyProperty InnerDiameterProperty =
            DependencyPropertyEx.Register<double, RotateManipulator>("InnerDiameter", 2.5, (s, e) => s.UpdateModel());

        public static readonly DependencyProperty LengthProperty =
            DependencyPropertyEx.Register<double, RotateManipulator>("Length", 0.1, (s, e) => s.UpdateModel());

        public double Diameter
        {
            get { return (double)GetValue(DiameterProperty); }
            set { SetValue(DiameterProperty, value); }
        }

        public double InnerDiameter
        {
            get { return (double)GetValue(InnerDiameterProperty); }
            set { SetValue(InnerDiameterProperty, value); }
        }

        public double Length
        {
            get { return (double)GetValue(LengthProperty); }
            set { SetValue(LengthProperty, value); }
        }

        protected override void Tessellate(MeshBuilder builder, Vector3D direction)
        {
            builder.AddPipe(Position - direction * Length / 2, Position + direction * Length / 2, InnerDiameter, Diameter, 60);
        }
    }

    /// <summary>
    /// The three translate arrows and three rotate rings at Position, each shown where its CanTranslate or CanRotate is set.
    /// </summary>
    public class CombinedManipulator : ModelVisual3D
    {
        private readonly RotateManipulator rotateXManipulator = new RotateManipulator();
        private readonly RotateManipulator rotateYManipulator = new RotateManipulator();
        private readonly RotateManipulator rotateZManipulator = new RotateManipulator();
        private readonly TranslateManipulator translateXManipulator = new TranslateManipulator();
        private readonly TranslateManipulator translateYManipulator = new TranslateManipulator();
        private readonly TranslateManipulator translateZManipulator = new TranslateManipulator();

        public static readonly DependencyProperty PositionProperty =
            DependencyPropertyEx.Register<Point3D, CombinedManipulator>("Position", new Point3D(0, 0, 0), (s, e) => s.UpdateChildren());

        /// <summary>
        /// In this stub Pivot has no change callback and nothing reads it, so setting it changes
        /// none of the rings or arrows; the real control hands it on to its rotate manipulators as
        /// the point they turn about.
        /// </summary>
        public static readonly DependencyProperty PivotProperty =
            DependencyPropertyEx.Register<Point3D, CombinedManipulator>("Pivot", new Point3D(0, 0, 0));

        public static readonly DependencyProperty DiameterProperty =
            DependencyPropertyEx.Register<double, CombinedManipulator>("Diameter", 2.0, (s, e) => s.UpdateChildren());

        public static readonly DependencyProperty CanRotateXProperty =
            DependencyPropertyEx.Register<bool, CombinedManipulator>("CanRotateX", true, (s, e) => s.UpdateChildren());

        public static readonly DependencyProperty CanRotateYProperty =
            DependencyPropertyEx.Register<bool, CombinedManipulator>("CanRotateY", true, (s, e) => s.UpdateChildren());

        public static readonly DependencyProperty CanRotateZProperty =
            DependencyPropertyEx.Register<bool, CombinedManipulator>("CanRotateZ", true, (s, e) => s.UpdateChildren());

        public static readonly DependencyProperty CanTranslateXProperty =
            DependencyPropertyEx.Register<bool, CombinedManipulator>("CanTranslateX", true, (s, e) => s.UpdateChildren());

        public static readonly DependencyProperty CanTranslateYProperty =
            DependencyPropertyEx.Register<bool, CombinedManipulator>("CanTranslateY", true, (s, e) => s.UpdateChildren());

        public static readonly DependencyProperty CanTranslateZProperty =
            DependencyPropertyEx.Register<bool, CombinedManipulator>("CanTranslateZ", true, (s, e) => s.UpdateChildren());

        public CombinedManipulator()
        {
            Setup(rotateXManipulator, translateXManipulator, new Vector3D(1, 0, 0), Brushes.Red);
            Setup(rotateYManipulator, translateYManipulator, new Vector3D(0, 1, 0), Brushes.Green);
            Setup(rotateZManipulator, translateZManipulator, new Vector3D(0, 0, 1), Brushes.Blue);
            UpdateChildren();
        }

        public Point3D Position
        {
            get { return (Point3D)GetValue(PositionProperty); }
            set { SetValue(PositionProperty, value); }
        }

        public Point3D Pivot
        {
            get { return (Point3D)GetValue(PivotProperty); }
            set { SetValue(PivotProperty, value); }
        }

        public double Diameter
        {
            get { return (double)GetValue(DiameterProperty); }
            set { SetValue(DiameterProperty, value); }
        }

        public bool CanRotateX
        {
            get { return (bool)GetValue(CanRotateXProperty); }
            set { SetValue(CanRotateXProperty, value); }
        }

        public bool CanRotateY
        {
            get { return (bool)GetValue(CanRotateYProperty); }
            set { SetValue(CanRotateYProperty, value); }
        }

        public bool CanRotateZ
        {
            get { return (bool)GetValue(CanRotateZProperty); }
            set { SetValue(CanRotateZProperty, value); }
        }

        public bool CanTranslateX
        {
            get { return (bool)GetValue(CanTranslateXProperty); }
            set { SetValue(CanTranslateXProperty, value); }
        }

        public bool CanTranslateY
        {
            get { return (bool)GetValue(CanTranslateYProperty); }
            set { SetValue(CanTranslateYProperty, value); }
        }

        public bool CanTranslateZ
        {
            get { return (bool)GetValue(CanTranslateZProperty); }
            set { SetValue(CanTranslateZProperty, value); }
        }

        private static void Setup(RotateManipulator rotate, TranslateManipulator translate, Vector3D direction, Brush brush)
        {
            Material material = MaterialHelper.CreateMaterial(brush, 100, 255, true);
            rotate.Direction = direction;
            rotate.Material = material;
            translate.Direction = direction;
            translate.Material = material;
        }

        private void UpdateChildren()
        {
            Children.Clear();
            Show(rotateXManipulator, CanRotateX);
            Show(rotateYManipulator, CanRotateY);
            Show(rotateZManipulator, CanRotateZ);
            Show(translateXManipulator, CanTranslateX);
            Show(translateYManipulator, CanTranslateY);
            Show(translateZManipulator, CanTranslateZ);
            rotateXManipulator.Diameter = Diameter;
            rotateYManipulator.Diameter = Diameter;
            rotateZManipulator.Diameter = Diameter;
        }

        private void Show(Manipulator manipulator, bool shown)
        {
            manipulator.Position = Position;
            if (shown)
            {
                Children.Add(manipulator);
            }
        }
    }
}
