/*
 * When a collider named Dokument enters this trigger, hides that collider's parent object and adds
 * its document's Points to ZebranePodpisy.
 */
using UnityEngine;

public class DocumentsBorderScript : MonoBehaviour
{
	public int ZebranePodpisy;
	
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.name == "Dokument")
		{
			other.transform.parent.gameObject.SetActive(false);
			DocumentsController dc = other.GetComponentInChildren<DocumentsController>(true);
			ZebranePodpisy += dc.Points;
		}
	}
}
