// Stands in for HelixToolkit.Wpf: building triangle meshes of spheres, cones and pipes.
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    /// <summary>
    /// Collects the triangles of the shapes added to it into one mesh.
    /// </summary>
    public class MeshBuilder
    {
        private readonly Point3DCollection _Positions = new Point3DCollection();
        private readonly Int32Collection _TriangleIndices = new Int32Collection();
        private readonly PointCollection _TextureCoordinates;
        private readonly bool _GenerateNormals;

        /// <summary>
        /// Both arguments must be given in this stub, unlike HelixToolkit, where each defaults to
        /// true.
        /// </summary>
        public MeshBuilder(bool generateNormals, bool generateTextureCoordinates)
        {
            _GenerateNormals = generateNormals;
            if (generateTextureCoordinates)
            {
                _TextureCoordinates = new PointCollection();
            }
        }

        public void AddSphere(Point3D center, double radius, int thetaDiv, int phiDiv)
        {
            Point[] profile = new Point[phiDiv + 1];
            for (int j = 0; j <= phiDiv; j++)
            {
                double phi = Math.PI * j / phiDiv;
                profile[j] = new Point(-radius * Math.Cos(phi), radius * Math.Sin(phi));
            }
            AddRevolved(center, new Vector3D(0, 0, 1), thetaDiv, profile);
        }

        public void AddCone(Point3D origin, Point3D apex, double baseRadius, bool baseCap, int thetaDiv)
        {
            Vector3D axis = apex - origin;
            if (baseCap)
            {
                AddRevolved(origin, axis, thetaDiv, new Point(0, 0), new Point(0, baseRadius));
            }
            AddRevolved(origin, axis, thetaDiv, new Point(0, baseRadius), new Point(axis.Length, 0));
        }

        public void AddPipe(Point3D point1, Point3D point2, double innerDiameter, double diameter, int thetaDiv)
        {
            Vector3D axis = point2 - point1;
            double length = axis.Length;
            double inner = innerDiameter / 2;
            double outer = diameter / 2;
            AddRevolved(point1, axis, thetaDiv, new Point(0, inner), new Point(0, outer));
            AddRevolved(point1, axis, thetaDiv, new Point(0, outer), new Point(length, outer));
            AddRevolved(point1, axis, thetaDiv, new Point(length, outer), new Point(length, inner));
            if (inner > 0)
            {
                AddRevolved(point1, axis, thetaDiv, new Point(length, inner), new Point(0, inner));
            }
        }

        /// <summary>
        /// freeze has no default in this stub, unlike HelixToolkit, where it defaults to false.
        /// </summary>
        public MeshGeometry3D ToMesh(bool freeze)
        {
            MeshGeometry3D mesh = new MeshGeometry3D();
            mesh.Positions = _Positions.Clone();
            mesh.TriangleIndices = _TriangleIndices.Clone();
            if (_TextureCoordinates != null)
            {
                mesh.TextureCoordinates = _TextureCoordinates.Clone();
            }
            if (_GenerateNormals)
            {
                mesh.Normals = FindNormals();
            }
            if (freeze)
            {
                mesh.Freeze();
            }
            return mesh;
        }

        /// <summary>
        /// Turns the profile (X along the axis from origin, Y the radius) around the axis in thetaDiv steps.
        /// The faces look away from the axis where the profile runs along it, and backwards where it runs outwards.
        /// </summary>
        private void AddRevolved(Point3D origin, Vector3D axis, int thetaDiv, params Point[] profile)
        {
            axis.Normalize();
            Vector3D u = Vector3D.CrossProduct(axis, Math.Abs(axis.Z) < 0.9 ? new Vector3D(0, 0, 1) : new Vector3D(1, 0, 0));
            u.Normalize();
            Vector3D v = Vector3D.CrossProduct(axis, u);
            int first = _Positions.Count;

            for (int j = 0; j < profile.Length; j++)
            {
                for (int i = 0; i <= thetaDiv; i++)
                {
                    double theta = 2 * Math.PI * i / thetaDiv;
                    Vector3D radial = u * Math.Cos(theta) + v * Math.Sin(theta);
                    _Positions.Add(origin + axis * profile[j].X + radial * profile[j].Y);
                    if (_TextureCoordinates != null)
                    {
                        _TextureCoordinates.Add(new Point((double)i / thetaDiv, (double)j / (profile.Length - 1)));
                    }
                }
            }

            for (int j = 0; j + 1 < profile.Length; j++)
            {
                for (int i = 0; i < thetaDiv; i++)
                {
                    int a = first + j * (thetaDiv + 1) + i;
                    int b = a + thetaDiv + 1;
                    _TriangleIndices.Add(a);
                    _TriangleIndices.Add(a + 1);
                    _TriangleIndices.Add(b);
                    _TriangleIndices.Add(a + 1);
                    _TriangleIndices.Add(b + 1);
                    _TriangleIndices.Add(b);
                }
            }
        }

        /// <summary>
        /// The normal of each position: the sum of the normals of the triangles that use it.
        /// </summary>
        private Vector3DCollection FindNormals()
        {
            Vector3D[] normals = new Vector3D[_Positions.Count];
            for (int t = 0; t + 2 < _TriangleIndices.Count; t += 3)
            {
                int a = _TriangleIndices[t], b = _TriangleIndices[t + 1], c = _TriangleIndices[t + 2];
                Vector3D normal = Vector3D.CrossProduct(_Positions[b] - _Positions[a], _Positions[c] - _Positions[a]);
                normals[a] += normal;
                normals[b] += normal;
                normals[c] += normal;
            }
            Vector3DCollection result = new Vector3DCollection();
            foreach (Vector3D normal in normals)
            {
                Vector3D unit = normal;
                unit.Normalize();
                result.Add(unit);
            }
            return result;
        }
    }
}
