/*
 * Gives a TextMesh a drop shadow by cloning its object, moving the clone by shadowCoords, coloring
 * it with shadowColor and drawing it one sorting step behind the original. The clone then follows
 * this object's enabled state through OnEnable and OnDisable.
 */
using UnityEngine;

public class CreateTextShadow : MonoBehaviour {

	public Color shadowColor;
	public Vector3 shadowCoords;
    GameObject shadow;

    void Start()
    {
        Transform newTransform = Instantiate(transform);
        newTransform.parent = transform.parent;
        newTransform.position = transform.position + shadowCoords;

        // The copied component is removed from the clone so that the clone does not create a
        // shadow of its own.
        Destroy(newTransform.GetComponent<CreateTextShadow>());
        newTransform.GetComponent<TextMesh>().color = shadowColor;
        if (transform.GetComponent<RenderLayer>())
        {
            // Uses the RenderLayer order when present and the renderer's sortingOrder otherwise;
            // e.g. order 5 gives the shadow order 4.
            newTransform.GetComponent<RenderLayer>().order = transform.GetComponent<RenderLayer>().order - 1;
        }
        else
        {
            newTransform.GetComponent<Renderer>().sortingOrder = transform.GetComponent<Renderer>().sortingOrder - 1;
        }

        if (newTransform.GetComponent<RelativePositioning>() && !newTransform.GetComponent<RelativePositioning>().enabled)
        {
            newTransform.GetComponent<RelativePositioning>().enabled = true;
        }

        shadow = newTransform.gameObject;
    }

    void OnEnable()
    {
        // OnEnable runs before Start the first time, when shadow has not been created yet, so it
        // has to be checked.
        if (shadow)
        {
            shadow.SetActive(true);
        }
    }


    void OnDisable()
    {
        if (shadow)
        {
            shadow.SetActive(false);
        }
    }
}
