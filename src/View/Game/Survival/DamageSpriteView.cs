/*
 * Shows a red damage indicator that fades in on the screen edge facing the damage source. The
 * constructor builds the indicator mesh from a generated cloud texture mapped onto the damage
 * atlas. Show finds the enemy's bearing relative to the player's facing and sorts it into one of
 * eight 45-degree sectors. It then anchors the widget to the matching edge centre or corner and
 * registers a finish handler on the colour tween. Until that handler runs, further Show calls are
 * ignored; the handler hides the object, clears the busy flag and unregisters itself.
 */
using System.Collections.Generic;
using Planet.Model.Environment;
using Planet.Model.Map;
using Planet.Tools.NGUIExtensions;
using Planet.View.UIRootInheritor;
using Uniject;
using Uniject.Impl;
using Uniject.Interface;
using UnityEngine;
using Planet.Model.Atlas;

namespace Planet.View.Game.Survival
{
    public class DamageSpriteView : TestableComponent, IDamageSpriteView
    {
        private static readonly Color FadeFromColor = new Color(1f, 0f, 0f, 0f);
        private static readonly Color FadeToColor = new Color(1f, 0f, 0f, 1f);

        [Specify("DamageTexture")] private TweenColor _damageTween;
        [Specify("DamageTexture")] private MeshFilter _meshFilter;
        [Specify("DamageTexture")] private MeshRenderer _renderer;
        [Specify("")] private UIWidget _widget;
        private bool _isDamageSpriteShowing;

        public DamageSpriteView(
            [Resource("Prefabs/View/Game/HUD/DamageSprite", ScenePath = "UI Root/Game/Survival")]
        TestableGameObject obj, IUIRootInheritor uiRoot,
            ICloudTextureGenerator textureGenerator, ITextureMeshCreator textureMeshCreator, IAtlasResources atlasResources) :
            base(obj)
        {
            Obj.SetActive(false);
            var texture = textureGenerator.GenerateTexture(20, 0.5f);
            var meshData = textureMeshCreator.TextureToMeshData(texture, atlasResources.DamageAtlas);
            meshData.ToMesh(_meshFilter.mesh, _renderer);
            // A sorting order of 1 draws this renderer after sorting-order-0 renderers in the same
            // sorting layer.
            _renderer.sortingOrder = 1;
            _widget.SetUnifiedAnchor(uiRoot.Transform);
        }

        /// <summary>
        /// Gets the bearing in the XZ plane from the +x axis as acos of the normalised dot product
        /// (0..180). It mirrors this to 180..360 when aim.z &gt;= 0, then subtracts (player angle
        /// in degrees - 90) and wraps the result into [0, 360). Example: aim (1,0,0) gives 0, then
        /// 360 because z = 0; with a player angle of pi/2 radians, (360 - 0) % 360 = 0, so the
        /// result is top-centre.
        /// </summary>
        private float GetAngleToEnemy(Vector3 myPos, float myAngle, Vector3 enemyPos)
        {
            // The incoming player direction is in radians and is converted here.
            myAngle *= Mathf.Rad2Deg;
            var aim = new Vector3(enemyPos.x - myPos.x, 0, enemyPos.z - myPos.z);
            var up = new Vector3(1, 0, 0);
            var angle = Mathf.Rad2Deg * MathU.Acos(Vector3.Dot(aim, up) / (Vector3.Magnitude(aim) * Vector3.Magnitude(up)));

            if (myAngle < 0)
                myAngle += 360;

            if (aim.z >= 0)
                angle = 360.0f - angle;

            // C# % keeps the sign of the dividend, so a negative remainder is shifted into range
            // below.
            angle = (angle - (myAngle - 90)) % 360.0f;

            if (angle < 0)
                angle += 360;

            return angle;
        }

        public void Show(Vector3 playerPos, float playerDir, Vector3 enemyPos)
        {
            if (_isDamageSpriteShowing)
            {
                return;
            }

            _isDamageSpriteShowing = true;

            _damageTween.FadeTo(FadeFromColor, FadeToColor);
            Obj.SetActive(true);

            // A zero enemy position means no known direction: the angle becomes 0 and, further
            // down, the sprite is enlarged 50 times instead of being anchored to an edge.
            var angle = (enemyPos != Vector3.zero) ? GetAngleToEnemy(playerPos, playerDir, enemyPos) : 0;

            Obj.Transform.LocalScale = Vector3.one;
            Obj.Transform.LocalPosition = Vector3.zero;

            Obj.Transform.Rotation = Quaternion.Euler(0, 0, 0);
            // The sprite is rotated 180 degrees for the right, bottom-right, bottom, bottom-left
            // and left sectors (67.5 to 292.5); the upper sectors keep the default orientation.
            if (angle >= 67.5f && angle < 292.5f)
                Obj.Transform.Rotation = Quaternion.Euler(0, 0, 180);
            if (enemyPos == Vector3.zero)
            {
                Obj.Transform.LocalScale *= 50;
            }
            else if (angle >= 337.5f || angle < 22.5f)
            {
                // Relative anchors place the widget on the screen: x uses 0 for left, 0.5 for
                // centre and 1 for right, and y uses 0 for bottom and 1 for top. Sectors run
                // clockwise from top-centre at 0 degrees through right at 90, bottom at 180 and
                // left at 270.
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 0.5f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 1f;
            }
            else if (angle >= 22.5f && angle < 67.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 1f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 1f;
            }
            else if (angle >= 67.5f && angle < 112.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 1f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 0.5f;
            }
            else if (angle >= 112.5f && angle < 157.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 1f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 0f;
            }
            else if (angle >= 157.5f && angle < 202.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 0.5f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 0f;
            }
            else if (angle >= 202.5f && angle < 247.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 0f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 0f;
            }
            else if (angle >= 247.5f && angle < 292.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 0f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 0.5f;
            }
            else if (angle >= 292.5f && angle < 337.5f)
            {
                _widget.leftAnchor.relative = _widget.rightAnchor.relative = 0f;
                _widget.topAnchor.relative = _widget.bottomAnchor.relative = 1f;
            }
            // Registration happens on every Show that passes the busy guard;
            // OnDamageSpriteFinished removes it again.
            EventDelegate.Add(_damageTween.onFinished, OnDamageSpriteFinished);
        }

        private void OnDamageSpriteFinished()
        {
            _isDamageSpriteShowing = false;
            Obj.SetActive(false);
            EventDelegate.Remove(_damageTween.onFinished, OnDamageSpriteFinished);
        }

        public IList<IReleasable> Release()
        {
            Obj.Destroy();

            return null;
        }
    }
}
