/*
 * Reshapes a plane's mesh into Perlin-noise terrain with flat-topped plateaus, and scatters pooled
 * coins, cacti and pyramids across it. UpdateMesh first calls resetPlane, then visits every
 * vertex. For each one it converts the vertex to world X/Z, derives a height from noise, squares
 * it and caps it at platHeight, then uses that height and a second noise sample to pick props from
 * pools on the tagged Generator object. Each placed prop is added to objects, and after the loop
 * the vertices are written back and a MeshCollider is added.
 */
using System;
using UnityEngine;

public class PlateauPlane : PlaneScript
{
    /// <summary>
    /// Cap applied to every vertex height after squaring, which flattens the tallest areas into
    /// plateaus.
    /// </summary>
    public float platHeight = 3.5f;
    /// <summary>
    /// When true, heightScale grows with the vertex's world distance from the origin; when false it
    /// is just heightIntensity.
    /// </summary>
    public bool updatingHeight = true;
    
    private void Awake()
    {
        // The Generator object must carry CoinPool, CactusPool and PyramidPool components, because
        // UpdateMesh fetches each of them from it.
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
            float scaledX = vertices[i].x * localXScale + transform.position.x;
            float scaledZ = vertices[i].z * localZScale + transform.position.z;
            float distanceToCenter = Mathf.Sqrt(scaledX*scaledX + scaledZ*scaledZ);
            
            // Example with updatingHeight on, heightIntensity 1, heightOverDistanceIncrease 100
            // and a vertex 200 units from the origin: 200/100 + 5 gives a heightScale of 7.
            heightScale = heightIntensity * 
                                (updatingHeight ? distanceToCenter / heightOverDistanceIncrease + 5 : 1);
            vertices[i].y = Mathf.PerlinNoise(scaledX * planeScale / detailScale + offsetX, 
                                              scaledZ * planeScale / detailScale + offsetY) * heightScale;

            // Squaring widens the gap between low and high ground: noise 0.5 at heightScale 4
            // gives 2, which squares to 4, and the cap then lowers it to 3.5.
            vertices[i].y *= vertices[i].y;
            if (vertices[i].y > platHeight)
            {
                vertices[i].y = platHeight;
            }

            // Prop tests compare the squared, capped height to fractions of heightScale/5. Coins
            // need a height above 0.3 of heightScale and skip the first six and last five
            // vertices. They also need noise, sampled at local vertex coordinates and multiplied
            // by 10, to fall under coinFlux.
            if (i > 5 && i < vertices.Length - 5 && vertices[i].y > (1.5f * heightScale) / 5 
                         && Mathf.PerlinNoise((vertices[i].x + 5) / 2, (vertices[i].z + 5) / 2) * 10 < coinFlux)
            {
                for (int j = 0; j < coinCluster; j++)
                {
                    // A null from the pool skips that coin, so fewer than coinCluster coins may be
                    // placed.
                    GameObject coin = generator.GetComponent<CoinPool>().getObject();
                    if (coin != null)
                    {
                        float coinSize = coin.transform.localScale.x;
                        //create random position
                        Vector3 pos = new Vector3(scaledX + UnityEngine.Random.Range(0, 5), 
                                                        vertices[i].y + coinSize, 
                                                        scaledZ + UnityEngine.Random.Range(0, 5));
                        coin.transform.position = pos;
                        // This adds to the existing angles instead of replacing them, so a reused
                        // coin turns further each time it is placed.
                        coin.transform.localEulerAngles += Quaternion.Euler(0, (pos.x + pos.z) * 100,
                            Mathf.Cos(pos.z) * 11).eulerAngles;
                        coin.SetActive(true);
                        objects.Add(coin);
                    }
                }
            }
            // Cacti need a height above 0.76 of heightScale and the same noise value under
            // smallFlux. Their rotation comes only from position, so a given spot always gets the
            // same tilt.
            if (vertices[i].y > (3.8f * heightScale) / 5 && Mathf.PerlinNoise((vertices[i].x + 5) / 2, (vertices[i].z + 5) / 2) * 10 < smallFlux)
            {
                GameObject cactus = generator.GetComponent<CactusPool>().getObject();
                if (cactus != null)
                {
                    Vector3 pos = new Vector3(scaledX, vertices[i].y, scaledZ);
                    cactus.transform.position = pos;
                    cactus.transform.localRotation = Quaternion.Euler(Mathf.Sin(pos.x)*11, 
                        (pos.x + pos.z) * 100, Mathf.Cos(pos.z)*11);
                    cactus.SetActive(true);
                    objects.Add(cactus);
                }
            }
            // Pyramids go on low ground under 0.14 of heightScale. Below 0.04 the first pool kind
            // is used, turned about Y only; otherwise the second kind gets a position-derived
            // tilt.
            if (vertices[i].y < (0.7f * heightScale) / 5 && Mathf.PerlinNoise((vertices[i].x + 5) / 2, (vertices[i].z + 5) / 2) * 10 < largeFlux)
            {
                GameObject pyramid;
                if (vertices[i].y < (0.2f * heightScale) / 5)
                {
                    pyramid = generator.GetComponent<PyramidPool>().getObject1();                    
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(scaledX, vertices[i].y, scaledZ);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = Quaternion.Euler(0,
                            (pos.x + pos.z) * 100, 0);
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                    }
                }
                else
                {
                    pyramid = generator.GetComponent<PyramidPool>().getObject2();
                    if (pyramid != null)
                    {
                        Vector3 pos = new Vector3(scaledX, vertices[i].y, scaledZ);
                        pyramid.transform.position = pos;
                        pyramid.transform.localRotation = Quaternion.Euler(
                            Mathf.Sin(pos.x) * 11, (pos.x + pos.z) * 100,
                            Mathf.Cos(pos.z) * 11);
                        pyramid.SetActive(true);
                        objects.Add(pyramid);
                    }
                }
            }
        }
        // The edited array must be assigned back, since mesh.vertices returns a copy. The collider
        // is added last so it is built from the final shape.
        mesh.vertices = vertices;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        gameObject.AddComponent<MeshCollider>();
    }
}
