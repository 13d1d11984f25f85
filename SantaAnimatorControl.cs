using UnityEngine;

/// <summary>
/// One character model: plays the viewer's states, switches animator controller, reports its mesh
/// figures, cycles its body texture and, in interactive mode, is driven by the keys that
/// GUIConrtol_St lists.
/// </summary>
public class SantaAnimatorControl : MonoBehaviour {
	public RuntimeAnimatorController[] animController;	//0 : viewer, 1 : interactive
	public GameObject itemObj;							//Item shown in hand
	public Texture2D[] bodyTexture;

	public float walkSpeed = 1.5f;
	public float runSpeed = 4.0f;
	public float turnSpeed = 120.0f;

	private bool interactive = false;
	private bool haveItem = false;
	private int texIdx = 0;

	// Read on each call: GUIConrtol_St also switches models that are inactive and have not woken yet.
	private Animator anim {
		get { return GetComponent<Animator>(); }
	}

	public void ControllerChange(int idx){
		anim.runtimeAnimatorController = animController[idx];
		interactive = (idx == 1);
	}

	public void PlayClip(string state, int needItem){
		anim.Play(state, 0, 0f);
		if(needItem == 1)			itemObj.SetActive(true);
		else if(needItem == 0)		itemObj.SetActive(false);
	}

	public string GetMeshData(){
		int vertices = 0;
		int triangles = 0;
		foreach(SkinnedMeshRenderer smr in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()){
			vertices += smr.sharedMesh.vertexCount;
			triangles += smr.sharedMesh.triangles.Length / 3;
		}
		return "Model : " + name + "\nVertices : " + vertices + "\nTriangles : " + triangles;
	}

	public void ChangeTexture(){
		texIdx++;
		if(texIdx >= bodyTexture.Length)	texIdx = 0;
		GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial.mainTexture = bodyTexture[texIdx];
	}

	void Update () {
		if(!interactive)	return;

		bool run = Input.GetKey(KeyCode.Z);
		float h = (Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0);
		float v = (Input.GetKey(KeyCode.UpArrow) ? 1 : 0) - (Input.GetKey(KeyCode.DownArrow) ? 1 : 0);
		bool move = (h != 0 || v != 0);

		//arrow : walk, z key + arrow : run
		anim.SetBool("Walk", move && !run);
		anim.SetBool("Run", move && run);
		if(move){
			transform.Rotate(new Vector3(0, h * turnSpeed * Time.deltaTime, 0));
			transform.position += transform.forward * v * (run ? runSpeed : walkSpeed) * Time.deltaTime;
		}

		if(Input.GetKeyDown(KeyCode.Space))		anim.SetTrigger("Jump");

		//Left Alt : take items, Left Ctrl : through, z + Left Ctrl : prezent, Left Ctrl + Left Alt : special
		if(haveItem && Input.GetKeyDown(KeyCode.LeftControl)){
			if(Input.GetKey(KeyCode.LeftAlt))	anim.SetTrigger("SpecialThrow");
			else if(run)						anim.SetTrigger("Present");
			else								anim.SetTrigger("Throw");
			haveItem = false;
			itemObj.SetActive(false);
		}else if(!haveItem && Input.GetKeyDown(KeyCode.LeftAlt) && !Input.GetKey(KeyCode.LeftControl)){
			anim.SetTrigger("Take");
			haveItem = true;
			itemObj.SetActive(true);
		}

		anim.SetBool("Guard", Input.GetKey(KeyCode.X));
		if(Input.GetKeyDown(KeyCode.C))		anim.SetTrigger("Damage");

		//Only when do not have the item.
		if(!haveItem){
			if(Input.GetKeyDown(KeyCode.V))		anim.SetTrigger("Failed");
			if(Input.GetKeyDown(KeyCode.B))		anim.SetTrigger("Success");
		}
	}
}
