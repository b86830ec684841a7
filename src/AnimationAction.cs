/*
 * Plays the assigned legacy Animation on Exe. Reset poses the object at the first frame of the
 * clip.
 */
using UnityEngine;

public class AnimationAction : BaseAction
{
    [SerializeField]
    private Animation m_Animation;
	void Start()
    {
        

	}
	
	public override void Exe()
    {
        if(m_Animation!=null)
        {
            m_Animation.Play();
        }
	}

    public override void Reset()
    {
        if (m_Animation != null)
        {
            // Sampling at time 0 restores the starting pose without playing the clip.
            m_Animation.clip.SampleAnimation(m_Animation.gameObject, 0);
        }
    }
}
