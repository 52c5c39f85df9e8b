// Stands in for HelixToolkit.Wpf: a visual of the pipe between two points.
using System.Windows;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// Shows the pipe between Point1 and Point2, built again when any of its properties changes.
    /// </summary>
    public class PipeVisual3D : ModelVisual3D
    {
        public static readonly DependencyProperty Point1Property =
            DependencyPropertyEx.Register<Point3D, PipeVisual3D>("Point1", new Point3D(0, 0, 0), (s, e) => s.UpdateModel());

        public static readonly DependencyProperty Point2Property =
            DependencyPropertyEx.Register<Point3D, PipeVisual3D>("Point2", new Point3D(0, 0, 10), (s, e) => s.UpdateModel());

        public static readonly DependencyProperty DiameterProperty =
            DependencyPropertyEx.Register<double, PipeVisual3D>("Diameter", 1.0, (s, e) => s.UpdateModel());

        public static readonly DependencyProperty InnerDiameterProperty =
            DependencyPropertyEx.Register<double, PipeVisual3D>("InnerDiameter", 0.0, (s, e) => s.UpdateModel());

        public static readonly DependencyProperty ThetaDivProperty =
            DependencyPropertyEx.Register<int, PipeVisual3D>("ThetaDiv", 36, (s, e) => s.UpdateModel());

        /// <summary>
        /// Material defaults to null in this stub, so the pipe draws nothing until one is set,
        /// unlike HelixToolkit, whose pipe starts with a blue material.
        /// </summary>
        public static readonly DependencyProperty MaterialProperty =
            DependencyPropertyEx.Register<Material, PipeVisual3D>("Material", null, (s, e) => s.UpdateModel());

        public PipeVisual3D()
        {
            UpdateModel();
        }

        public Point3D Point1
        {
            get { return (Point3D)GetValue(Point1Property); }
            set { SetValue(Point1Property, value); }
        }

        public Point3D Point2
        {
            get { return (Point3D)GetValue(Point2Property); }
            set { SetValue(Point2Property, value); }
        }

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

        public int ThetaDiv
        {
            get { return (int)GetValue(ThetaDivProperty); }
            set { SetValue(ThetaDivProperty, value); }
        }

        public Material Material
        {
            get { return (Material)GetValue(MaterialProperty); }
            set { SetValue(MaterialProperty, value); }
        }

        private void UpdateModel()
        {
            MeshBuilder builder = new MeshBuilder(false, false);
            builder.AddPipe(Point1, Point2, InnerDiameter, Diameter, ThetaDiv);
            Content = new GeometryModel3D(builder.ToMesh(true), Material);
        }
    }
}
