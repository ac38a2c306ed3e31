/*
 * Removes spawned objects once they are behind Character.realZ, or right away when newlife is
 * true. Meteorites, pickups and unknown names are destroyed outright. Sliders, jumpers and some
 * tiles go back to the Breed pool, looked up by their name with any "(Clone)" suffix stripped.
 */
using UnityEngine;
using System.Collections.Generic;

public class UtilsCR : MonoBehaviour
{
    public static void DestroyThing(GameObject obj, bool newlife = false)
    {
        if (obj)
        {
            if (newlife || obj.transform.position.z < Character.realZ)
            {
                switch (obj.name)
                {
                    case "Meteorite1x(Clone)":
                    case "Meteorite2x(Clone)":
                    case "Box(Clone)":
                    case "Magnet(Clone)":
                    case "Jetpack(Clone)":
                    case "BigCoin(Clone)":
                        Destroy(obj);
                        break;
                    case "RingRenderer":
                        // A ring is removed by destroying the renderer's grandparent, taking the
                        // whole ring object with it.
                        Destroy(obj.transform.parent.parent.gameObject);
                        break;
                    case "Slider(Clone)":
                    case "Jumper(Clone)":
                        DestroyObj(obj);
                        break;
                    case "Left2":
                    case "Right2":
                    case "RiverCaveTile_01":
                        // These tiles are children, so their parent object is what goes back to
                        // the pool.
                        DestroyParent(obj);
                        break;
                    default:
                        Destroy(obj);
                        break;
                }
            }
        }
    }

    public static void DestroyParent(GameObject obj)
    {
        if (obj)
            Breed.Instance().Get(GetOnlyName(obj.transform.parent.name)).Unspawn(obj.transform.parent.gameObject);
    }

    public static void DestroyObj(GameObject obj)
    {
        if (obj)
            Breed.Instance().Get(GetOnlyName(obj.name)).Unspawn(obj);
    }

    /// <summary>
    /// Cuts the name at the first "(", so "Slider(Clone)" becomes "Slider"; a name with no
    /// parenthesis is returned unchanged.
    /// </summary>
    public static string GetOnlyName(string fullName)
    {
        int pos = fullName.IndexOf("(");
        if (pos != -1)
            return fullName.Remove(pos);
        return fullName;
    }

    /// <summary>
    /// Pads each number to two digits, so (0, 0) gives "0000" and (1, 12) gives "0112"; numbers of
    /// 100 or more are not padded and give a longer string.
    /// </summary>
    public static string GetAnimalString(int planetNumber, int animalNumber)
    {
        return (planetNumber < 10 ? "0" : string.Empty) + planetNumber.ToString() +
               (animalNumber < 10 ? "0" : string.Empty) + animalNumber.ToString();
    }
}
