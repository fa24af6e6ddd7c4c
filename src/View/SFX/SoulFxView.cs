/*
 * Pooled death effect for an enemy. ShowEnemySoul switches the enemy's renderer to the corpse
 * shader. When asked, it also builds a translucent copy of the enemy mesh that rises and fades,
 * with ray and soul particles. It fades the enemy's colour and finally raises SoulDestroy. The
 * fade runs on _delayedStartLauncher, which KillTween cancels; ray shutoff, the soul rise and the
 * destroy event run on _particlesLauncher, which KillTween leaves alone. OnGetFromPool activates
 * the object, and OnPutToPool destroys the soul copies and kills the stored tween.
 */
using System;
using DG.Tweening;
using Planet.Controller;
using Planet.Tools.Pool;
using Planet.View.Entity;
using Planet.View.Game.Shared;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;

namespace Planet.View.SFX
{
    public class SoulFxView : RuntimeInstantiatedItem, ISoulFxView
    {
        [Specify("Rays")]
        private readonly ParticleSystem _raysParticleSystem;

        [Specify("Soul")]
        private readonly Transform _soulTransform;

        [Specify("Soul/Particles")]
        private readonly ParticleSystem _soulParticles;

        private readonly Material _corpseMaterial;
        private readonly Material _soulMaterial;

        private readonly IDelayedStartLauncher _delayedStartLauncher;

        /// <summary>
        /// Kept apart from _delayedStartLauncher so KillTween's StopAll does not cancel the ray
        /// shutoff, the soul rise or SoulDestroy.
        /// </summary>
        private readonly IDelayedStartLauncher _particlesLauncher;

        /// <summary>
        /// Only the enemy colour fade is stored; the soul rise and soul fade tweens are not kept.
        /// </summary>
        private Tweener _tween;

        public SoulFxView(
            [Resource("Prefabs/Entity/Soul", ScenePath = "Entities/Souls")]
            TestableGameObject obj,
            [Resource("Materials/Entity/Corpse")]
            Material corpseMaterial,
            [Resource("Materials/Entity/Soul")]
            Material soulMaterial,
            IDelayedStartLauncher delayedStartLauncher,
            IDelayedStartLauncher particlesLauncher) : base(obj)
        {
            _corpseMaterial = corpseMaterial;
            _soulMaterial = soulMaterial;
            _delayedStartLauncher = delayedStartLauncher;
            _particlesLauncher = particlesLauncher;

            // Stays inactive until taken from the pool.
            Obj.SetActive(false);
        }

        public event Action<long, SoulFxView> SoulDestroy;

        public void ShowEnemySoul(IEnemyView enemyView, bool isShowSoul = true)
        {
            if (isShowSoul)
            {
                Obj.Transform.Position = enemyView.Enemy.Position;
                Obj.Transform.Rotation = Quaternion.Euler(enemyView.Enemy.Rotation);

                var mesh = enemyView.Mesh;
                var shape = _raysParticleSystem.shape;
                shape.mesh = mesh;
                _raysParticleSystem.transform.rotation = enemyView.ModelRenderer.transform.rotation;
                _raysParticleSystem.transform.position = enemyView.ModelRenderer.transform.position;
                _raysParticleSystem.gameObject.SetActive(true);

                // Alpha 0.5 is written to the shared material, then a copy is made so each soul
                // fades its own material.
                _soulMaterial.color = new Color(_soulMaterial.color.r, _soulMaterial.color.g, _soulMaterial.color.b, 0.5f);

                var localSoulMaterial = new Material(_soulMaterial);

                // A new child under the soul transform; OnPutToPool later finds it by its
                // MeshRenderer and destroys it.
                var soulPart = new GameObject();
                var soulMesh = mesh;
                var main = _raysParticleSystem.main;

                soulPart.transform.parent = _soulTransform;
                var meshFilter = soulPart.AddComponent<MeshFilter>();
                meshFilter.sharedMesh = soulMesh;

                var meshRenderer = soulPart.AddComponent<MeshRenderer>();
                meshRenderer.sharedMaterial = localSoulMaterial;

                soulPart.transform.position = enemyView.Transform.LocalPosition;
                soulPart.transform.rotation = enemyView.Transform.Rotation;
                soulPart.transform.localScale = enemyView.Transform.LocalScale;

                _soulParticles.transform.localScale = enemyView.ModelRenderer.bounds.size;
                _soulParticles.transform.rotation = Quaternion.Euler(enemyView.Enemy.Rotation);
                _soulParticles.transform.position = enemyView.ModelRenderer.bounds.center;

                // Hides the rays once their start lifetime has passed: a lifetime of 1.5 gives a
                // delay argument of 1500.
                _particlesLauncher.PerformAction(() =>
                {
                    _raysParticleSystem.gameObject.SetActive(false);
                }, (int)(main.startLifetimeMultiplier * 1000));

                _particlesLauncher.PerformAction(() =>
                {
                    // DOTween durations are in seconds: the soul rises 2 units over 6 seconds
                    // while its alpha falls to 0 over 4.
                    soulPart.transform.DOLocalMoveY(2, 6).SetEase(Ease.Linear);
                    DOTween.To(() => localSoulMaterial.color,
                        x => localSoulMaterial.color = x, 
                        new Color(localSoulMaterial.color.r, localSoulMaterial.color.g, localSoulMaterial.color.b, 0), 4);

                    _soulParticles.Play();
                }, 1000);
            }

            // The shader swap happens even when no soul is shown.
            enemyView.ModelRenderer.material.shader = _corpseMaterial.shader;
            // Fades the enemy's alpha to 0 over 2 seconds, after a delay of 3000 with a soul or 1
            // without.
            _delayedStartLauncher.PerformAction(() =>
            {
                _soulParticles.Stop();
                _tween = DOTween.To(
                    () => enemyView.Color,
                    x => enemyView.Color = x,
                    new Color(enemyView.Color.r, enemyView.Color.g, enemyView.Color.b, 0), 2);
            }, isShowSoul ? 3000 : 1);


            // SoulDestroy is scheduled whether or not a soul was shown, on the launcher KillTween
            // does not stop.
            _particlesLauncher.PerformAction(() =>
            {
                OnSoulDestroy(enemyView);

            }, 5000);
        }

        /// <summary>
        /// Kills only the colour fade and any pending _delayedStartLauncher actions; actions on
        /// _particlesLauncher still run.
        /// </summary>
        public void KillTween()
        {
            _tween?.Kill();

            _delayedStartLauncher.StopAll();
        }

        private void OnSoulDestroy(IEnemyView enemyView)
        {
            SoulDestroy?.Invoke(enemyView.Enemy.Id, this);
        }

        public void OnGetFromPool()
        {
            Obj.SetActive(true);
        }

        public void OnPutToPool()
        {
            // Every MeshRenderer found under the soul transform is treated as a soul copy and its
            // object destroyed before reuse.
            var corpses = _soulTransform.GetComponentsInChildren<MeshRenderer>();
            foreach (var corpse in corpses)
            {
                UnityEngine.Object.Destroy(corpse.gameObject);
            }

            
            Obj.name = "Cached soul";
            Obj.SetActive(false);
            _tween?.Kill();
            _tween = null;
        }
    }
}
