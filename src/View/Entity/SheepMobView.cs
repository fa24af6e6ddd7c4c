/*
 * Renders a sheep mob whose wool tint and shorn state come from server entity updates.
 * UpdateEntityInfo copies the color index and shear flag into the shared ISheepMob model, and
 * replaces an out-of-range index with 0 while wool is shown. SetColor multiplies the chosen
 * palette entry by the incoming tint and applies the result to the wool renderer and to the second
 * material of the body renderer. VisualizeDamage runs a two-step tween on the wool, and Release
 * kills that tween before the base cleanup.
 */
using DG.Tweening;
using Planet.Controller.Audio;
using UnityEngine;
using Uniject;
using Uniject.Impl;
using Planet.Tools;
using Planet.Model.Entity;
using protocol;
using Planet.Model.Atlas;
using Planet.Service.Tools;

namespace Planet.View.Entity
{
    public class SheepMobView : BreedableMobEntityView, ISheepMobView
    {
        /// <summary>
        /// Injected from the prefab child path; its active flag is also what the WoolEnabled
        /// property reads, so showing or hiding this object is the wool state.
        /// </summary>
        [Specify("Model/wool")]
        private SkinnedMeshRenderer _woolRenderer;

        /// <summary>
        /// Same object that is passed to the base class, kept under its sheep type for access to
        /// IndexTint and WoolEnabled.
        /// </summary>
        private readonly ISheepMob _sheepMob;
        /// <summary>
        /// Holds the current damage tween, so a new hit is ignored while it plays and Release can
        /// kill it.
        /// </summary>
        private Tween _woolTweenColor;

        /// <summary>
        /// Palette indexed by ISheepMob.IndexTint, so valid indices are 0 to 15; every entry is
        /// multiplied by the tint passed to SetColor.
        /// </summary>
        private readonly Color32[] _woolColor = new Color32[16]
                                                {
                                                   new Color32(221, 221, 221, 255),
                                                   new Color32(219, 125, 62, 255),
                                                   new Color32(179, 80, 188, 255),
                                                   new Color32(107, 138, 201, 255),
                                                   new Color32(177, 166, 39, 255),
                                                   new Color32(65, 174, 56, 255),
                                                   new Color32(208, 132, 153, 255),
                                                   new Color32(64, 64, 64, 255),
                                                   new Color32(154, 161, 161, 255),
                                                   new Color32(46, 110, 137, 255),
                                                   new Color32(126, 61, 181, 255),
                                                   new Color32(46, 56, 141, 255),
                                                   new Color32(79, 50, 31, 255),
                                                   new Color32(53, 70, 27, 255),
                                                   new Color32(150, 52, 48, 255),
                                                   new Color32(25, 22, 22, 255)
                                                };

        public SheepMobView([Resource("Prefabs/Entity/Sheep", Name = "Sheep", ScenePath = "Entities/Mobs")] TestableGameObject obj,
                             ISheepMob sheepMapEntity,
                             IUnityEventService eventService,
                             IToolsService toolsService,
                             IAtlasResources atlasResources)
            : base(obj, sheepMapEntity, eventService, toolsService, atlasResources)
        {
            _sheepMob = sheepMapEntity;
        }

        #region properties

        /// <summary>
        /// Reads the renderer's own active flag but writes both the object and the model, so
        /// ISheepMob.WoolEnabled stays in step with what is shown.
        /// </summary>
        private bool WoolEnabled
        {
            get { return _woolRenderer.gameObject.activeSelf; }
            set
            {
                _woolRenderer.gameObject.SetActive(value);
                _sheepMob.WoolEnabled = value;
            }
        }

        #endregion

        #region public methods

        public override void SetColor(Color color)
        {
            base.SetColor(color);

            // An index of 16 or more logs an error and returns before either material is changed.
            if (_sheepMob.IndexTint >= _woolColor.Length)
            {
                SLogger.LogError(
                                  $"Array index is out of range. IndexTint: {_sheepMob.IndexTint}; Sheep mob Id: {Mob.Id}");
                return;
            }
            // Color multiplication is per channel, so a white tint leaves the palette entry
            // unchanged and a grey tint of 0.5 halves each channel.
            _woolRenderer.material.color = _woolColor[_sheepMob.IndexTint] * color;

            // Material slot 1 of the body renderer receives the same wool color; with one material
            // or none it logs and returns after the wool renderer has already been updated.
            if (ModelRenderer.materials.Length <= 1)
            {
                SLogger.LogError(
                                  $"Array index is out of range. Materials Length: {ModelRenderer.materials.Length}; Sheep mob Id: {Mob.Id}");
                return;
            }
            ModelRenderer.materials[1].color = _woolColor[_sheepMob.IndexTint] * color;
        }

        public override void UpdateEntityInfo(long id, pMapEntity mapEntity)
        {
            base.UpdateEntityInfo(id, mapEntity);

            // Each field is applied only when it is flagged as present, so a partial update keeps
            // the previous tint or shear state.
            if (mapEntity.colorSpecified)
            {
                _sheepMob.IndexTint = mapEntity.color;
            }

            if (mapEntity.is_shearedSpecified)
            {
                // The property hides or shows the wool object and updates the model in the same
                // step.
                WoolEnabled = !mapEntity.is_sheared;
            }

            // Validation is skipped for a shorn sheep, so an invalid index stays stored until an
            // update arrives while wool is shown.
            if (!WoolEnabled)
            {
                return;
            }
            // Example: a color of 20 or of -1 logs an error, sends a problem report and falls back
            // to palette entry 0.
            if (_sheepMob.IndexTint < 0 || _sheepMob.IndexTint >= _woolColor.Length)
            {
                SLogger.LogError(
                                  $"Incorrect mapEntity.color: {_sheepMob.IndexTint}; Sheep mob Id: {id}");
                ProblemReportSender.SendReportAProblem("Incorrect initialize Sheep mob.");
                _sheepMob.IndexTint = 0;
            }
        }

        public override void VisualizeDamage(Color color)
        {
            // A hit that lands during a running flash is ignored rather than restarting it.
            if (_woolTweenColor != null && _woolTweenColor.IsPlaying())
            {
                return;
            }

            // Tweens the wool to red over 0.25 s, then back to the palette entry times the given
            // color over another 0.25 s; the second tween overwrites the field so Release can
            // still kill it.
            _woolTweenColor = DOTween.To(() => _woolRenderer.material.color, value => _woolRenderer.material.color = value, Color.red, 0.25f).OnComplete(() =>
            {
                _woolTweenColor = DOTween.To(() => _woolRenderer.material.color, value => _woolRenderer.material.color = value, _woolColor[_sheepMob.IndexTint] * color, 0.25f);
            });

            base.VisualizeDamage(color);
        }

        public override void SetHighlight(bool state, float size)
        {
            base.SetHighlight(state, size);

            // Applies the base class's shader pair to the wool renderer, so the wool is
            // highlighted together with the body.
            _woolRenderer.material.shader = state ? OutlineShader : DefaultShader;

            // Width is set only when the shader declares that property; turning the highlight off
            // only swaps the shader back.
            if (state && _woolRenderer.material.HasProperty(OutlineWidth))
            {
                _woolRenderer.material.SetFloat(OutlineWidth, size);
            }
        }

        #endregion

        public override System.Collections.Generic.IList<Uniject.Interface.IReleasable> Release()
        {
            // Kills whichever of the two flash tweens is stored, so it stops writing to the wool
            // material once the view is released.
            if (_woolTweenColor != null)
            {
                _woolTweenColor.Kill();
            }

            return base.Release();
        }
    }
}
