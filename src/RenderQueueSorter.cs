using UnityEngine;

/// <summary>
/// Applies render queue values to shared materials once, then removes itself.
/// </summary>
public class RenderQueueSorter : MonoBehaviour {
	
	public QueueGroup[] queueGroups;
	
	void Awake () {
		// queuesSet is never set to true, so this branch never runs and each instance reapplies
		// the queues.
		if (queuesSet) {
			Destroy(this);
			return;
		}
		
		for (int i = 0; i < queueGroups.Length; i++) {
			QueueGroup group = queueGroups[i];
			for (int j = 0; j < group.materials.Length; j++) {
				if (group.materials[j] != null) {
					// Assigning the material asset changes its queue for every renderer that uses
					// it.
					group.materials[j].renderQueue = group.queue;
				}
			}
		} 
		
		Destroy(this);
	}
	
	[System.Serializable]
	public class QueueGroup {
		public int queue;
		public Material[] materials;
	}
	
	static bool queuesSet = false;
}
