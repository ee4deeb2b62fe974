/*
 * Shows the Facebook-like and Twitter-follow entries in the free-coin list only while each one's
 * saved flag is false. Awake finds both children so that Start can toggle them.
 */
using UnityEngine;

public class FreeCoin : MonoBehaviour {
    GameObject facebookLike;
    GameObject twitterFollow;

    void Awake()
    {
        facebookLike = transform.Find("ScrollRectFree/ContentPanel/LikeUsOnFacebook").gameObject;
        twitterFollow = transform.Find("ScrollRectFree/ContentPanel/TwitterFollow").gameObject;
    }

    void Start () {
        if (!SaveManager.GetFacebookLike())
            facebookLike.SetActive(true);
        else
            facebookLike.SetActive(false);

        if (!SaveManager.GetTwitterFollow())
            twitterFollow.SetActive(true);
        else
            twitterFollow.SetActive(false);
    }
}
