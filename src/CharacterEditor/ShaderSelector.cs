/*
 * A dropdown that switches the shader used by TextureManager and MeshManager. Start builds the
 * options from TextureManager's materials and keeps a parallel shaders list, so dropdown index i
 * maps to shaders[i]. Each value change starts a coroutine that waits for both managers to be
 * ready before applying the chosen shader to both.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CharacterEditor
{
    public class ShaderSelector : MonoBehaviour
    {
        private Dropdown shaderDropdown;
        private List<TextureShaderType> shaders;

        private void Awake()
        {
            shaderDropdown = GetComponent<Dropdown>();
            shaderDropdown.onValueChanged.AddListener((int a) =>
            {
                StartCoroutine(ShaderChanged());
            });
        }

        private void Start()
        {
            shaders = new List<TextureShaderType>();
            shaderDropdown.options.Clear();

            foreach (var item in TextureManager.Instance.Materials)
            {
                shaders.Add(item.shader);
                shaderDropdown.options.Add(new Dropdown.OptionData(item.shader.ToString()));
            }

            // With no materials there is nothing to pick, so the selector hides itself and no
            // default is set.
            if (shaders.Count == 0)
            {
                gameObject.SetActive(false);
                return;
            }

            shaderDropdown.value = 0;
            // The caption is written by hand so it shows the first shader even when the value was
            // already 0.
            shaderDropdown.captionText.text = shaders[0].ToString();
        }

        private IEnumerator ShaderChanged()
        {
            // 로딩이 다 끝나지 않았다면 조금 더 기다린다.
            while (!TextureManager.Instance.IsReady || !MeshManager.Instance.IsReady)
            {
                yield return null;
            }

            // The index is read after the wait, so a change made during loading is applied using
            // the latest selection.
            TextureShaderType selectedShader = shaders[shaderDropdown.value];
            TextureManager.Instance.SetShader(selectedShader);
            MeshManager.Instance.SetShader(selectedShader);
        }
    }
}
