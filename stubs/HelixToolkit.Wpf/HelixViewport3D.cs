// Stands in for HelixToolkit.Wpf: the 3D view. A plain stand-in: it shows its children under a camera and lights,
// and fits the camera to them, but has none of the mouse handling of the real control.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    [ContentProperty("Children")]
    public class HelixViewport3D : UserControl
    {
        private readonly Viewport3D _Viewport = new Viewport3D();
        private readonly ModelVisual3D _Lights = new ModelVisual3D();

        public HelixViewport3D()
        {
            Model3DGroup lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(64, 64, 64)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(192, 192, 192), new Vector3D(1, 1, -1)));
            lights.Children.Add(new DirectionalLight(Color.FromRgb(96, 96, 96), new Vector3D(-1, 0.5, -0.5)));
            _Lights.Content = lights;
            _Viewport.Children.Add(_Lights);
            _Viewport.ClipToBounds = true;
            Content = _Viewport;
        }

        public Camera Camera
        {
            get { return _Viewport.Camera; }
            set { _Viewport.Camera = value; }
        }

        /// <summary>
        /// The visuals that the view shows.
        /// </summary>
        public Visual3DCollection Children
        {
            get { return _Viewport.Children; }
        }

        /// <summary>
        /// Points the orthographic camera at the middle of the children and fits its Width to their bounds.
        /// </summary>
        public void ZoomExtents()
        {
            OrthographicCamera camera = Camera as OrthographicCamera;
            Rect3D bounds = Rect3D.Empty;

            foreach (Visual3D child in Children)
            {
                Rect3D childBounds = VisualTreeHelper.GetDescendantBounds(child);
                childBounds.Union(VisualTreeHelper.GetContentBounds(child));
                if (child.Transform != null)
                {
                    childBounds = child.Transform.TransformBounds(childBounds);
                }
                bounds.Union(childBounds);
            }

            if (camera == null || bounds.IsEmpty)
                return;

            double diameter = new Vector3D(bounds.SizeX, bounds.SizeY, bounds.SizeZ).Length;
            Point3D center = bounds.Location + new Vector3D(bounds.SizeX / 2, bounds.SizeY / 2, bounds.SizeZ / 2);
            Vector3D look = camera.LookDirection;
            look.Normalize();
            camera.Position = center - look * diameter;
            camera.Width = diameter;
            if (ActualHeight > 0 && ActualWidth > ActualHeight)
            {
                camera.Width = diameter * ActualWidth / ActualHeight;
            }
        }
    }
}
