using UnityEngine;


// Un objet apparait avec une certaine speed jusqu'a une certaine taille
public class ScaleAppearing : LinearScale
{

    protected override void Start()
    {
        base.Start();
        // The designed scale becomes the target, and the object grows to it from zero.
        SetEndSize(transform.localScale);
        transform.localScale = new Vector3(0, 0, 0);
    }

}
