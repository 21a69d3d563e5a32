# Stretches an image for GeometryHelpers.RunGeodeticTransform (the GRF_SP window's OK and
# Preview), run from the plug-in's folder by python.exe:
#     stretch_raster.py SOURCE TARGET "a, b, c, d, e, f"
# The map is x' = a*x + b*y + c, y' = d*x + e*y + f, x along the image's columns and y up it
# (its rows go down), a pixel a unit. The source is given the map as its geotransform and warped
# into a north-up TARGET over the mapped image's bounds, a unit a pixel; 1 is printed once the
# target is written.
import sys
from osgeo import gdal

gdal.UseExceptions()
source, target, coefficients = sys.argv[1:4]
a, b, c, d, e, f = (float(value) for value in coefficients.split(","))
mapped = gdal.Translate("", source, format="MEM")
mapped.SetGeoTransform((c, a, -b, f, d, -e))
gdal.Warp(target, mapped, format="GTiff", xRes=1, yRes=1)
print(1)
