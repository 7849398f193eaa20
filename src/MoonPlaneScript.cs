/*
 * Builds a cratered terrain in which each vertex gets a Perlin height whose range grows with its
 * world distance from the origin, and peaks above heightToCrater are cut down. Pooled coins, cacti
 * and two pyramid variants are then placed by height band and added to the inherited objects list.
 * resetPlane runs before spawning. The vertices are written back and bounds and normals recomputed
 * before a MeshCollider is added, so the collider uses the final heights.
 */
using UnityEngine;

public class MoonPlaneScript : PlaneScript
{
    /// <summary>
    /// This is an absolute height, not a fraction of heightScale, so far planes, where heightScale
    /// is larger, get more of their surface cut.
    /// </summary>
    public float heightToCrater = 5;

    private void Awake()
    {
        generator = GameObject.FindGameObjectWithTag("Generator");
    }

    public override void UpdateMesh(float offsetX = 0, float offsetY = 0)
    {
		resetPlane();

		Mesh mesh = GetComponent<MeshFilter>().mesh;
        Vector3[] vertices = mesh.vertices;

        localXScale = transform.localScale.x;
        localZScale = transform.localScale.z;
        for (int i = 0; i < vertices.Length; i++)
        {
            float x = vertices[i].x * localXScale + transform.position.x;
            float z = vertices[i].z * localZScale + transform.position.z;
            float hyp = Mathf.Sqrt((x * x) + (z * z));

            // Example: heightIntensity 2, a vertex 100 units out and heightOverDistanceIncrease 50
            // give 2*100/50 + 5 = 9.
            heightScale = (heightIntensity * hyp) / heightOverDistanceIncrease + 5f;
            vertices[i].y = Mathf.PerlinNoise(x * planeScale / detailScale + offsetX, z * planeScale / detailScale + offsetY) * heightScale;
            // The same noise value is sampled again, so the cut removes a third of the height.
            // With heightScale 9 and noise 0.8, 7.2 exceeds 5 and drops to 4.8.
            if (vertices[i].y > heightToCrater)
            {
                vertices[i].y -= Mathf.PerlinNoise(x * planeScale / detailScale + offsetX, z * planeScale / detailScale + offsetY) * heightScale / 3;
            }

            // Coin tests see the cratered height. The first and last five vertex indices are
            // skipped, and the placement noise uses local vertex coordinates.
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
                        coin.transform.localEulerAngles += Quaternion.Euler(0f, (pos.x + pos.z) * 100, Mathf.Cos(pos.z) * 11f).eulerAngles; //random rotation
                        coin.SetActive(true);
                        objects.Add(coin);
                    }
                }
            }


            // Cacti need a height above 76% of heightScale (3.8/5).
            if (vertices[i].y > 3.8f * heightScale / 5 &&
                Mathf.PerlinNoise((vertices[i].x + 5f) / 2.0f, (vertices[i].z + 5f) / 2.0f) * 10 < smallFlux)
            {
                GameObject cactus = generator.GetComponent<CactusPool>().getObject();
                if (cactus != null)
                {
                    // Cacti and pyramids are placed at world height 0, not on the terrain surface.
                    Vector3 pos = new Vector3(x, 0, z);
                    cactus.transform.position = pos;
                    cactus.transform.localRotation = Quaternion.Euler(Mathf.Sin(pos.x) * 11f, (pos.x + pos.z) * 100, Mathf.Cos(pos.z) * 11f);

                    cactus.SetActive(true);
                    objects.Add(cactus);
                    // resetTumble is called only after the object is positioned and activated.
                    cactus.GetComponent<RandomRotator>().resetTumble();
                }
            }

            if (vertices[i].y < 0.7f * heightScale / 5 &&
                Mathf.PerlinNoise((vertices[i].x + 5f) / 2.0f, (vertices[i].z + 5f) / 2.0f) * 10 < largeFlux)
            {
                GameObject pyramid;
                // Both variants need a height below 14% (0.7/5). Under 6% of heightScale (0.3/5),
                // the first variant is used; otherwise the second.
                if (vertices[i].y < .3f * heightScale / 5)
                {
                    pyramid = generator.GetComponent<PyramidPool>().getObject1();
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(x, 0, z);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = Quaternion.Euler(0f, (pos.x + pos.z) * 100, 0f);
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                        pyramid.GetComponent<RandomRotator>().resetTumble();
                    }
                } else
                {
                    pyramid = generator.GetComponent<PyramidPool>().getObject2();
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(x, 0, z);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = Quaternion.Euler(Mathf.Sin(pos.x) * 11f, (pos.x + pos.z) * 100, Mathf.Cos(pos.z) * 11f);
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                        pyramid.GetComponent<RandomRotator>().resetTumble();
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
