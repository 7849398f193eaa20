/*
 * Shapes one terrain tile by lifting each mesh vertex with Perlin noise sampled at its world
 * position, and scatters pooled coins, cacti, pyramids and pillars on it. The height scale grows
 * with distance from the world origin, so terrain gets taller further out. The optional offsets
 * shift the noise field. After the vertices are written, bounds and normals are rebuilt and a
 * MeshCollider is added. Every placed object goes into objects, and the Generator-tagged object
 * must carry all three pools.
 */
using UnityEngine;

public class StandardPlane : PlaneScript
{
    void Awake()
    {
        // The tagged object must exist when this tile wakes, or the pool lookups in UpdateMesh
        // fail.
        generator = GameObject.FindGameObjectWithTag("Generator");
    }

    public override void UpdateMesh(float offsetX = 0, float offsetY = 0)
    {
        resetPlane();
        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] points = mesh.vertices;
        localXScale = transform.localScale.x;
        localZScale = transform.localScale.z;

        for (int v = 0; v < points.Length; v++)
        {
            float xWorldPos = points[v].x * localXScale + transform.position.x;
            float zWorldPos = points[v].z * localZScale + transform.position.z;

            float dist = Mathf.Sqrt(xWorldPos * xWorldPos + zWorldPos * zWorldPos);
            // Example: a vertex at world (30, 40) is 50 from the origin. With heightIntensity 2
            // and heightOverDistanceIncrease 20 this gives 2*50/20+5 = 10, and the noise value
            // times 10 becomes its height.
            heightScale = heightIntensity * dist / heightOverDistanceIncrease + 5f;
            points[v].y = Mathf.PerlinNoise(xWorldPos * planeScale / detailScale + offsetX, zWorldPos * planeScale / detailScale + offsetY) * heightScale;

            // Thresholds are fractions of heightScale: with heightScale 10, coins need a height
            // above 3, cacti above 7.6, pillars below 1.4 and pyramids below 0.4. The density gate
            // samples noise at local vertex coordinates, scales it by 10 and compares it against
            // each flux value. Coins also skip the first six and last five vertices.
            if (v > 5 && v < points.Length - 5&&points[v].y > 1.5f * heightScale / 5
                && Mathf.PerlinNoise((points[v].x + 5) / 2, (points[v].z + 5) / 2) * 10 < coinFlux)
            {
                for (int c = 0; c < coinCluster; c++)
                {
                    GameObject coin = generator.GetComponent<CoinPool>().getObject();
                    if (coin != null)
                    {
                        // Random.Range with int arguments gives an offset of 0 to 4 on x and z.
                        Vector3 pos = new Vector3(xWorldPos + Random.Range(0, 5), points[v].y + 1.5f+coinLift, zWorldPos + Random.Range(0, 5));
                        coin.transform.position = pos;
                        // This adds to the existing angles, so a reused coin keeps turning from
                        // its previous rotation.
                        coin.transform.localEulerAngles += (Quaternion.Euler(0, ((pos.x + pos.z) * 100), Mathf.Cos(pos.z) * 11)).eulerAngles;
                        coin.SetActive(true);
                        objects.Add(coin);
                    }
                }
            }
            if (points[v].y > 3.8f * heightScale / 5
                && Mathf.PerlinNoise((points[v].x + 5) / 2, (points[v].z + 5) / 2) * 10 < smallFlux)
            {
                GameObject cactus = generator.GetComponent<CactusPool>().getObject();
                if (cactus != null)
                {
                    Vector3 pos = new Vector3(xWorldPos, points[v].y + cactusLift, zWorldPos);
                    cactus.transform.position = pos;
                    cactus.transform.localRotation = (Quaternion.Euler(Mathf.Sin(pos.x) * 11, ((pos.x + pos.z) * 100), Mathf.Cos(pos.z) * 11));
                    cactus.SetActive(true);
                    objects.Add(cactus);
                }
            }
            if(points[v].y <0.7f * heightScale / 5
                &&Mathf.PerlinNoise((points[v].x + 5) / 2, (points[v].z + 5) / 2) * 10 < largeFlux)
            {
                if (points[v].y < 0.2f * heightScale / 5)
                {                   
                    GameObject pyramid = generator.GetComponent<PyramidPool>().getObject1();
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(xWorldPos, points[v].y -1f + pyramidLift, zWorldPos);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = (Quaternion.Euler(0, ((pos.x + pos.z) * 100), 0));
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                    }
                }
                else
                {
                    GameObject pillar = generator.GetComponent<PyramidPool>().getObject2();
                    if (pillar != null)
                    {
                        Vector3 pos = new Vector3(xWorldPos, points[v].y + pillarLift, zWorldPos);
                        pillar.transform.position = pos;
                        pillar.transform.localRotation = (Quaternion.Euler(Mathf.Sin(pos.x) * 11, ((pos.x + pos.z) * 100), Mathf.Cos(pos.z) * 11));
                        pillar.SetActive(true);
                        objects.Add(pillar);
                    }
                }
            }
        }
        mesh.vertices = points;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        gameObject.AddComponent<MeshCollider>();
    }
}
