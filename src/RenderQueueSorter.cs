/*
 * Sets the render queue of each listed material once per process; any later instance destroys
 * itself without changing anything.
 */
using UnityEngine;

public class RenderQueueSorter : MonoBehaviour {
	
	[System.Serializable]
	public class QueueGroup
	{
		public int queue;
		public Material[] materials;
	}
	
	public QueueGroup[] queueGroups;
	
	private static bool queuesSet = false;
	
	// Use this for initialization
	void Awake () {
	
		if(queuesSet)
		{
			Destroy(this);
			return;
		}
		
		for(int i = 0; i < queueGroups.Length; i++)
		{
			QueueGroup queueGroup = queueGroups[i];
			
			for(int j = 0; j < queueGroup.materials.Length; j++)
			{
				// Null slots are skipped. A material listed in two groups keeps the queue of the
				// later group.
				if(queueGroup.materials[j] != null)
				{ queueGroup.materials[j].renderQueue = queueGroup.queue; }
			}
		}
		
		queuesSet = true;
		Destroy(this);
	}
}
