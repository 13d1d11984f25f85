// Draws the camera image through the 1D distortion map that LCVRLens builds (texel i holds radius i * sqrt(2) / 2048).
Shader "LCVRKit/LCVRLens1D" {
	Properties {
		_MainTex ("Source", 2D) = "white" {}
		_DistMap ("Distortion Map", 2D) = "black" {}
	}
	SubShader {
		ZTest Always Cull Off ZWrite Off
		Pass {
			CGPROGRAM
			#pragma vertex vert_img
			#pragma fragment frag
			#include "UnityCG.cginc"

			sampler2D _MainTex;
			sampler2D _DistMap;

			// d = hiBit * 2^(loBit*255 - 128); the sign channel holds 0 for -1 and 1 for +1.
			float decode(float4 c) {
				float d = c.r * exp2(floor(c.g * 255.0 + 0.5) - 128.0);
				return c.b > 0.5 ? d : -d;
			}

			fixed4 frag(v2f_img i) : SV_Target {
				float2 p = i.uv * 2.0 - 1.0;
				float4 c = tex2D(_DistMap, float2(length(p) / 1.41421356, 0.5));
				if (c.a <= 0.0) return fixed4(0, 0, 0, 1);
				float2 q = p / (1.0 + decode(c));
				return tex2D(_MainTex, i.uv + (q - p));
			}
			ENDCG
		}
	}
}
