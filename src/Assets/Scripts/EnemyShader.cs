using UnityEngine;
using System.Collections.Generic;
//This is changing everything a renderer for all cases
[System.Serializable]
public class EnemyShader
{
    [Header ("Body")]
    public List<Renderer> renders; //all renders in forms members / bodyparts
    [Header ("Props")]
    public List<Material> defaultMat;

    public EnemyShader()
    {
    }
    public void Set(List<Renderer> r, List<Material> m)
    {
        renders = new List<Renderer>(r);
        defaultMat = new List<Material>(m);
    }
}
