using UnityEngine;

public class HighlightLine : MonoBehaviour {

	public Vector3[] path;
	public LineRenderer[] lineRenderers;
	public GameObject LineRendererPrefab;

    public int total = 3;
    void Awake ()
    {
        // With the default total of 3 this makes 2 renderers, one for each gap between 3 path
        // points.
        lineRenderers = new LineRenderer[total - 1];
        // One renderer per line.
        for(int i = 0; i < lineRenderers.Length; i++)
        {
            GameObject lineRenderer = Instantiate(LineRendererPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            lineRenderers[i] = lineRenderer.GetComponent<LineRenderer>();
        }
    }
	// Use this for initialization
	void Start () {
        foreach(LineRenderer lineRenderer in lineRenderers)
        {
            lineRenderer.SetWidth(3, 3);
            lineRenderer.SetVertexCount(2);
            lineRenderer.SetColors(Color.cyan, Color.cyan);
        }
	}
	public void DrawLines() 
	{
		for(int i=0; i < lineRenderers.Length; i++)
		{
            
			LineRenderer lr = lineRenderers[i];
			lr.enabled = true;
			lr.SetPosition(0, path[i]);
			// path needs at least lineRenderers.Length + 1 points, because the last segment reads
			// path[i+1].
			lr.SetPosition(1, path[i+1]);
		}
	}
	
	public void SetVisible(bool on)
	{
        foreach(LineRenderer lineRenderer in lineRenderers)
        {
            lineRenderer.enabled = on;
        }
	}
}
