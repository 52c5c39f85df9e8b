// Stands in for HelixToolkit.Wpf: making materials.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public static class MaterialHelper
    {
        /// <summary>
        /// A material of the brush, lit by the ambient light at that grey level, with a white highlight of that specular power.
        /// </summary>
        public static Material CreateMaterial(Brush brush, double specularPower, byte ambient, bool freeze)
        {
            MaterialGroup material = new MaterialGroup();
            material.Children.Add(new DiffuseMaterial(brush) { AmbientColor = Color.FromRgb(ambient, ambient, ambient) });
            material.Children.Add(new SpecularMaterial(Brushes.White, specularPower));
            if (freeze)
            {
                material.Freeze();
            }
            return material;
        }
    }
}
