# Makes the tutorial's chunk files in the packing of packed_tdls (README): flat ground with its top
# at y 50; the default chunk "chunk" (the 3x3 centre) also holds logs 2 high and 4 deep at local x 0 and
# 15, z 12-15 (straight ahead of the spawn, which faces +z at x 0) and a portal 2 wide at x 8, z 12-13.
import struct
H, SKY = 256, 0x0F << 24  # world height of the tutorial room; air lit by the sky

def chunk(extra):
    runs = []
    for x in range(16):
        for y in range(H):
            for z in range(16):
                b = extra.get((x, y, z), 7 if y == 0 else 3 if y < 50 else 2 if y == 50 else 0)
                b = b or SKY
                if runs and runs[-1][1] == b: runs[-1][0] += 1
                else: runs.append([1, b])
    return b''.join(struct.pack('<ii', n, b) for n, b in runs)

centre = {(x, y, z): 17 for x in (0, 15) for y in (51, 52) for z in range(12, 16)}  # logs
centre.update({(8, y, z): 49 for y in range(50, 54) for z in (11, 14)})  # obsidian frame
centre.update({(8, y, z): 49 if y in (50, 53) else 90 for y in range(50, 54) for z in (12, 13)})  # portal
open('chunk.bytes', 'wb').write(chunk(centre))
name = lambda v: str(v) if v >= 0 else '_' + str(-v)
for x in range(-3, 4):
    for z in range(-3, 4):
        if max(abs(x), abs(z)) > 1:
            open('chunk%s%s.bytes' % (name(x), name(z)), 'wb').write(chunk({}))
