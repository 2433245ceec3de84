// Stands in for ProjectMercury's SpriteBatchRenderer (ProjectMercury particle library, not available here).
// Draws every live particle of an effect in 2D with a SpriteBatch: the particle texture centred on the particle,
// sized to the particle's Scale in pixels, tinted by its colour and opacity, turned by its roll, with the
// emitter's blend mode, through the Transformation matrix. The world/view/projection/camera arguments the game
// passes are identity and have no part in 2D drawing.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ProjectMercury.Emitters;

namespace ProjectMercury.Renderers
{
    public class SpriteBatchRenderer
    {
        SpriteBatch _spriteBatch;

        public IGraphicsDeviceService GraphicsDeviceService { get; set; }
        public Matrix Transformation { get; set; }

        public SpriteBatchRenderer()
        {
            Transformation = Matrix.Identity;
        }

        public void LoadContent(ContentManager content)
        {
            _spriteBatch = new SpriteBatch(GraphicsDeviceService.GraphicsDevice);
        }

        public void RenderEffect(ParticleEffect effect, ref Matrix world, ref Matrix view, ref Matrix projection, ref Vector3 cameraPosition)
        {
            foreach (Emitter emitter in effect.Emitters)
            {
                if (emitter.ActiveCount == 0 || emitter.ParticleTexture == null)
                {
                    continue;
                }

                Texture2D texture = emitter.ParticleTexture;
                Vector2 origin = new Vector2(texture.Width / 2f, texture.Height / 2f);
                BlendState blendState = emitter.BlendMode == EmitterBlendMode.Alpha ? BlendState.AlphaBlend : BlendState.Additive;

                _spriteBatch.Begin(SpriteSortMode.Deferred, blendState, null, null, null, null, Transformation);

                Particle[] particles = emitter.Particles;
                for (int i = 0; i < emitter.ActiveCount; i++)
                {
                    Color colour = new Color(particles[i].Colour) * particles[i].Opacity;
                    float scale = particles[i].Scale / texture.Width;

                    _spriteBatch.Draw(texture, particles[i].Position, null, colour, particles[i].Rotation, origin, scale, SpriteEffects.None, 0f);
                }

                _spriteBatch.End();
            }
        }
    }
}
