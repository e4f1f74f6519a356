/*
 * Ad banner component whose constructor, Start and every method have empty bodies.
 */
using UnityEngine;


public class IAdController : MonoBehaviour
{
	public IAdController()
	{
	}
	
	void Start ()
	{
	}
	
	private void OnBannerClicked()
	{
	}
	
	private void OnBannerLoaded()
	{
	}
	
	public void ShowAd()
	{
	}

	public void HideAd()
	{
	}
}
