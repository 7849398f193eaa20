/*
 * Gives each vertex a Perlin noise height whose range grows with the vertex's world distance from
 * the origin. It then places pooled coins, cacti and two pyramid variants according to where each
 * height falls within that range, and adds them to the inherited objects list. resetPlane runs
 * before anything is spawned. The vertices are written back and bounds and normals recomputed
 * before a MeshCollider is added, so the collider sees the new heights.
 */
using UnityEngine;

public class GlitchedPlane : PlaneScript
{
    private void Awake()
    {
        generator = GameObject.FindGameObjectWithTag("Generator");
    }

    public override void UpdateMesh(float offsetX = 0, float offsetY = 0)
    {
        resetPlane();

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;

        // Mesh vertices are local, so each is scaled and shifted into world x and z. The plane's
        // rotation is not applied, and noise and spawn positions both use these values.
        localXScale = transform.localScale.x;
        localZScale = transform.localScale.z;
        for (int i = 0; i < vertices.Length; i++)
        {
            float x = vertices[i].x * localXScale + transform.position.x;
            float z = vertices[i].z * localZScale + transform.position.z;
            float hyp = Mathf.Sqrt((x * x) + (z * z));

            // Example: heightIntensity 2, a vertex 100 units from the origin and
            // heightOverDistanceIncrease 50 give 2*100/50 + 5 = 9; at the origin the scale is 5.
            heightScale = (heightIntensity * hyp) / heightOverDistanceIncrease + 5f;
            vertices[i].y = Mathf.PerlinNoise(x * planeScale / detailScale + offsetX, z * planeScale / detailScale + offsetY) * heightScale;

            // Every vertex past the midpoint overwrites the plane's rotation, so the last vertex
            // decides it. That gives tilts of up to 5 degrees on x and z, and a y turn of
            // RoundToInt(cos*4)*90, a multiple of 90 from -360 to 360.
            if (i > vertices.Length / 2)
            {
                transform.localEulerAngles = new Vector3(
                    Mathf.Sin(x) * 5f,
                    Mathf.RoundToInt(Mathf.Cos(x - z) * 4) * 90,
                    Mathf.Sin(z) * 5f
                    );
            }

            // The first and last five vertex indices never get coins. A vertex qualifies when it
            // is above 30% of heightScale and a 0-10 noise value sampled at its local position,
            // not its world position, is under coinFlux.
            if (i > 5 && i < vertices.Length - 5 && vertices[i].y > 1.5f * heightScale / 5 &&
                Mathf.PerlinNoise((vertices[i].x + 5f) / 2.0f, (vertices[i].z + 5f) / 2.0f) * 10 < coinFlux)
            {
                for (int j = 0; j < coinCluster; j++)
                {
                    GameObject coin = generator.GetComponent<CoinPool>().getObject();
                    if (coin != null)
                    {
                        Vector3 pos = new Vector3(
                            x + Random.Range(0, 5),
                            vertices[i].y + 1.5f + coinLift,
                            z + Random.Range(0, 5)
                        );
                        coin.transform.position = pos;
                        // The turn is added to the coin's current angles, so a reused coin is
                        // rotated further each time it is placed.
                        coin.transform.localEulerAngles += Quaternion.Euler(0f, (pos.x + pos.z) * 100, Mathf.Cos(pos.z) * 11f).eulerAngles; //random rotation
                        coin.SetActive(true);
                        objects.Add(coin);
                    }
                }
            } 

            if (vertices[i].y > 3.8f * heightScale / 5 &&
                Mathf.PerlinNoise((vertices[i].x + 5f) / 2.0f, (vertices[i].z + 5f) / 2.0f) * 10 < smallFlux)
            {
                GameObject cactus = generator.GetComponent<CactusPool>().getObject();
                if (cactus != null)
                {
                    Vector3 pos = new Vector3(x, vertices[i].y + cactusLift, z);
                    cactus.transform.position = pos;
                    cactus.transform.localRotation = Quaternion.Euler(Mathf.Sin(pos.x) * 11f, (pos.x + pos.z) * 100, Mathf.Cos(pos.z) * 11f);

                    cactus.SetActive(true);
                    objects.Add(cactus);
                }
            }

            // Vertices below 14% of heightScale can get a pyramid. Under 4%, the first variant is
            // used and sunk one unit; otherwise the second variant is raised by pillarLift.
            if (vertices[i].y < 0.7f * heightScale / 5 &&
                Mathf.PerlinNoise((vertices[i].x + 5f) / 2.0f, (vertices[i].z + 5f) / 2.0f) * 10 < largeFlux)
            {
                GameObject pyramid;
                if (vertices[i].y < 0.2f * heightScale / 5)
                {
                    pyramid = generator.GetComponent<PyramidPool>().getObject1();
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(x, vertices[i].y - 1 + pyramidLift, z);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = Quaternion.Euler(0f, (pos.x + pos.z) * 100, 0f);
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                    }
                } else
                {
                    pyramid = generator.GetComponent<PyramidPool>().getObject2();
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(x, vertices[i].y + pillarLift, z);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = Quaternion.Euler(Mathf.Sin(pos.x) * 11f, (pos.x + pos.z) * 100, Mathf.Cos(pos.z) * 11f);
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                    }
                }
            }

        }

        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        gameObject.AddComponent<MeshCollider>();
    }
}
