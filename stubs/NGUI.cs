// Stand-ins for the NGUI interface kit's components: MonoBehaviours that hold the values the scripts
// read and set, and draw nothing.
using UnityEngine;

public class UIAtlas : MonoBehaviour {
	public UIAtlas replacement;
}

public class UIFont : MonoBehaviour {
	public UIFont replacement;
}

public class UILabel : MonoBehaviour {
	public string text;
}

public class UIRoot : MonoBehaviour {
	public int manualHeight;
}

public class UITexture : MonoBehaviour {
	public Material material;
}
