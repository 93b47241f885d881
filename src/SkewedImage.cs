/*
 * Image that, when IsSkewed is set, shears its generated mesh: each vertex moves right in
 * proportion to its height in the rect and up in proportion to its horizontal position.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkewedImage : Image
{
    [SerializeField] private bool isSkewed = false;

    [SerializeField] private float skewX;
    [SerializeField] private float skewY;

    public bool IsSkewed { get => isSkewed; set => isSkewed = value; }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        base.OnPopulateMesh(vh);

        // The setter does not mark the graphic dirty, so a change to IsSkewed shows on the next
        // mesh rebuild.
        if (!isSkewed)
            return;

        float height = rectTransform.rect.height;
        float width = rectTransform.rect.width;
        // Example: height 100 and skewX 45 give offsetX = 100*tan(45°) = 100, so the top edge
        // shifts 100 units, mid-height vertices 50 and the bottom edge none.
        float offsetX = height * Mathf.Tan(Mathf.Deg2Rad * skewX);
        float offsetY = width * Mathf.Tan(Mathf.Deg2Rad * skewY);
        float yMin = rectTransform.rect.yMin;
        float xMin = rectTransform.rect.xMin;

        UIVertex vertex = new UIVertex();

        // Apply vertex deformation based on position
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);

            // Calculate normalized position (0 at bottom/left, 1 at top/right)
            vertex.position += new Vector3(Mathf.Lerp(0f, offsetX, (vertex.position.y - yMin) / height), Mathf.Lerp(0f, offsetY, (vertex.position.x - xMin) / width), 0f);

            vh.SetUIVertex(vertex, i);
        }
    }
}
