/*
 * Pairs showing with playing and stopping with hiding; Show runs before Play, while Stop runs
 * before Hide.
 */
using UnityEngine;
namespace UnityEngine
{
    public static class ParticleSystemExtensions
    {
        public static void ShowAndPlay(this ParticleSystem particleSystem)
        {
            particleSystem.Show();
            particleSystem.Play();
        }

        public static void HideAndStop(this ParticleSystem particleSystem)
        {
            particleSystem.Stop();
            particleSystem.Hide();
        }
    }
}
